// Stand-in for DOTween: a small working replacement written for this project.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static readonly List<Tween> tweens = new List<Tween>();
		private static DOTweenUpdater updater;

		public static void KillAll(bool complete = false)
		{
			dropIfReset();
			foreach (Tween tween in tweens.ToArray())
				tween.Kill(complete);
		}

		internal static int kill(Component target, bool complete)
		{
			dropIfReset();
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.killed && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		internal static Tween add(Tween tween)
		{
			dropIfReset();
			if (updater == null)
			{
				GameObject host = new GameObject("[DOTween]");
				host.hideFlags = HideFlags.HideAndDontSave;
				updater = host.AddComponent<DOTweenUpdater>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static void update(float deltaTime)
		{
			// A copy: callbacks may add or kill tweens while we go.
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.killed)
					continue;
				if (tween.target == null)
					tween.drop();
				else
					tween.step(deltaTime);
			}
		}

		// When the engine was reset, the updater is gone, and so are the tweens it ran.
		private static void dropIfReset()
		{
			if (updater == null && tweens.Count > 0)
			{
				foreach (Tween tween in tweens.ToArray())
					tween.drop();
			}
		}
	}
}
