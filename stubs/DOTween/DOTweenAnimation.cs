// Stand-in for DOTween: a small working replacement written for this project.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	/// <summary>Scene component that moves its own transform's localPosition to endValue.</summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		public Vector3 endValue;
		public float duration = 1;
		public int loops = 1;
		public LoopType loopType;
		public bool autoPlay = true;
		public UnityEvent onComplete = new UnityEvent();

		private Tween tween;

		private void Start()
		{
			if (autoPlay)
				DOPlay();
		}

		/// <summary>Starts the move, or resumes it when paused.</summary>
		public void DOPlay()
		{
			if (tween != null && !tween.killed)
			{
				tween.paused = false;
				return;
			}
			tween = transform.DOLocalMove(endValue, duration).SetLoops(loops, loopType).OnComplete(() =>
			{
				if (onComplete != null)
					onComplete.Invoke();
			});
		}

		public void DOPause()
		{
			if (tween != null)
				tween.paused = true;
		}

		public void DOKill()
		{
			if (tween != null)
				tween.Kill();
			tween = null;
		}
	}
}
