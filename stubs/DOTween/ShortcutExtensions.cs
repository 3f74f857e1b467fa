// Stand-in for DOTween: a small working replacement written for this project.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return make(target, duration, () =>
			{
				Vector3 from = target.position;
				return p => target.position = snap(lerp(from, endValue, p), snapping);
			});
		}

		public static Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return value(target, endValue, duration, snapping, () => target.position.x,
				x => target.position = new Vector3(x, target.position.y, target.position.z));
		}

		public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return value(target, endValue, duration, snapping, () => target.position.y,
				y => target.position = new Vector3(target.position.x, y, target.position.z));
		}

		public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return make(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return p => target.localPosition = snap(lerp(from, endValue, p), snapping);
			});
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return value(target, endValue, duration, snapping, () => target.localPosition.y,
				y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z));
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return make(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return p => target.localScale = lerp(from, endValue, p);
			});
		}

		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tween DOScaleX(this Transform target, float endValue, float duration)
		{
			return value(target, endValue, duration, false, () => target.localScale.x,
				x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z));
		}

		/// <summary>
		/// LocalAxisAdd turns by endValue about the local axes; FastBeyond360 goes to the euler
		/// angles endValue without wrapping, so (0, 0, -360) is a full turn either way.
		/// </summary>
		public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			if (mode == RotateMode.LocalAxisAdd)
			{
				return make(target, duration, () =>
				{
					Quaternion from = target.localRotation;
					return p => target.localRotation = from * Quaternion.Euler(endValue.x * p, endValue.y * p, endValue.z * p);
				});
			}
			return make(target, duration, () =>
			{
				Vector3 from = target.eulerAngles;
				return p => target.eulerAngles = lerp(from, endValue, p);
			});
		}

		/// <summary>Moves to endValue in numJumps parabolic hops of height jumpPower.</summary>
		public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			int jumps = Math.Max(1, numJumps);
			return make(target, duration, () =>
			{
				Vector3 from = target.position;
				return p =>
				{
					float hop = p * jumps;
					hop -= MathF.Floor(hop);
					Vector3 position = lerp(from, endValue, p);
					position.y += jumpPower * 4f * hop * (1f - hop);
					target.position = snap(position, snapping);
				};
			});
		}

		/// <summary>
		/// Swings back and forth about z by up to strength degrees, about vibrato swings a second,
		/// and ends where it began. Randomness (0 to 180) shortens swings at random.
		/// </summary>
		public static Tween DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut, ShakeRandomnessMode randomnessMode)
		{
			return make(target, duration, () =>
			{
				Quaternion from = target.localRotation;
				int swings = Math.Max(2, (int)(vibrato * duration));
				float[] angles = new float[swings + 1];
				float spread = Math.Clamp(randomness / 180f, 0f, 1f);
				for (int i = 1; i < swings; i++)
				{
					float amplitude = fadeOut ? strength * (swings - i) / swings : strength;
					angles[i] = (i % 2 == 0 ? -1f : 1f) * amplitude * UnityEngine.Random.Range(1f - spread, 1f);
				}
				return p =>
				{
					float x = Math.Clamp(p, 0f, 1f) * swings;
					int i = (int)x;
					float angle = i >= swings ? 0f : lerp(angles[i], angles[i + 1], x - i);
					target.localRotation = angle == 0f ? from : from * Quaternion.Euler(0f, 0f, angle);
				};
			});
		}

		public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return value(target, endValue, duration, false, () => target.color.a, a =>
			{
				Color color = target.color;
				color.a = a;
				target.color = color;
			});
		}

		/// <summary>Kills the tweens whose target is this component; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.kill(target, complete);
		}

		private static Tween make(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			return DOTween.add(new Tween(target, duration, begin));
		}

		// Tweens one number from its value at the start: get reads it and set writes it back.
		private static Tween value(UnityEngine.Object target, float endValue, float duration, bool snapping, Func<float> get, Action<float> set)
		{
			return make(target, duration, () =>
			{
				float from = get();
				return p => set(snap(lerp(from, endValue, p), snapping));
			});
		}

		// Exact at p == 1, so a finished tween sits exactly on its end value.
		private static float lerp(float a, float b, float p)
		{
			return p == 1f ? b : a + (b - a) * p;
		}

		private static Vector3 lerp(Vector3 a, Vector3 b, float p)
		{
			return p == 1f ? b : new Vector3(lerp(a.x, b.x, p), lerp(a.y, b.y, p), lerp(a.z, b.z, p));
		}

		private static float snap(float value, bool snapping)
		{
			return snapping ? MathF.Round(value) : value;
		}

		private static Vector3 snap(Vector3 value, bool snapping)
		{
			return snapping ? new Vector3(MathF.Round(value.x), MathF.Round(value.y), MathF.Round(value.z)) : value;
		}
	}
}
