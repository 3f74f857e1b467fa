/*
 * Keeps the Animator disabled after Awake for a random whole number of seconds, then enables it.
 */
using System.Collections;
using UnityEngine;

namespace SelbeRio.Visual
{
	[RequireComponent(typeof(Animator))]
	public class AnimRandomStart : MonoBehaviour
	{
		public Animator AnimationControler;

		[Range(0, 100)]
		public int MinStartTime;

		[Range(1, 100)]
		public int MaxStartTime;

		[ReadOnly]
		[SerializeField]
		private int ActualStartTime = -1;

		private void Awake()
		{
			AnimationControler.enabled = false;
			// The int overload excludes the maximum, so 2 and 5 give 2, 3 or 4.
			ActualStartTime = Random.Range(MinStartTime, MaxStartTime);
			StartCoroutine(WaitForStartTime());
		}

		private IEnumerator WaitForStartTime()
		{
			yield return new WaitForSeconds(ActualStartTime);
			AnimationControler.enabled = true;
		}
	}
}
