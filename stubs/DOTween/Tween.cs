// Stand-in for DOTween: a small working replacement written for this project.
using System;

namespace DG.Tweening
{
	public class Tween
	{
		internal readonly UnityEngine.Object target;
		internal bool paused;
		internal bool killed;

		private readonly float duration;
		// Called on the first frame after the delay: reads the start value from the target and
		// returns the setter that applies an eased progress (0 = start, 1 = end).
		private readonly Func<Action<float>> begin;
		private Action<float> apply;
		private Ease ease;
		private int loops = 1;
		private LoopType loopType;
		private float delay;
		private float time;
		private TweenCallback onComplete;

		internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>-1 loops forever.</summary>
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
		{
			this.loops = loops < 0 ? -1 : Math.Max(1, loops);
			this.loopType = loopType;
			return this;
		}

		public Tween SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		internal void kill(bool complete)
		{
			if (killed)
				return;
			if (complete && target != null)
			{
				if (apply == null)
					apply = begin();
				finish();
			}
			else
			{
				drop();
			}
		}

		internal void drop()
		{
			killed = true;
			DOTween.remove(this);
		}

		internal void step(float deltaTime)
		{
			if (paused)
				return;
			time += deltaTime;
			if (time < delay)
				return;
			if (apply == null)
				apply = begin();

			float t = time - delay;
			if (duration <= 0 || (loops > 0 && t >= duration * loops))
			{
				finish();
				return;
			}
			int loop = (int)(t / duration);
			float progress = Math.Clamp(t / duration - loop, 0f, 1f);
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				progress = 1f - progress;
			apply(evaluate(ease, progress));
		}

		private void finish()
		{
			// An even number of yoyo loops ends back at the start.
			bool atStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
			apply(atStart ? 0f : 1f);
			// Dropped before the callback, so the callback may kill or make tweens freely.
			drop();
			if (onComplete != null)
				onComplete();
		}

		private static float evaluate(Ease ease, float t)
		{
			// Exact ends, so a finished tween sits exactly on its end value.
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.InBack:
					return t * t * ((s + 1f) * t - s);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.InOutBack:
					const float s2 = s * 1.525f;
					t *= 2f;
					if (t < 1f)
						return 0.5f * (t * t * ((s2 + 1f) * t - s2));
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				case Ease.OutBounce:
					if (t < 1f / 2.75f)
						return 7.5625f * t * t;
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default:
					return t;
			}
		}
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// With complete, first jumps to the end value and calls OnComplete. An extension, as in
		/// DOTween, so killing a tween never made (null) does nothing.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
				t.kill(complete);
		}
	}
}
