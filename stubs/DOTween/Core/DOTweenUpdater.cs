// Stand-in for DOTween: a small working replacement written for this project.
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>
	/// Lives on the hidden "[DOTween]" object made with the first tween; advances every tween
	/// each frame.
	/// </summary>
	public class DOTweenUpdater : MonoBehaviour
	{
		private void Update()
		{
			DOTween.update(Time.deltaTime);
		}
	}
}
