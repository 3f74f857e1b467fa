/*
 * Destroys its GameObject at the end of the frame in which the inherited Done event is raised.
 */
using System.Collections;
using SelbeRio.Events;
using UnityEngine;

namespace SelbeRio.Visual
{
	public class DOTweenCleaner : ArbitraryEvent
	{
		private void Awake()
		{
			Done += doneTween;
		}

		private void doneTween(GameObject target)
		{
			StartCoroutine(destroyMe());
		}

		private IEnumerator destroyMe()
		{
			yield return new WaitForEndOfFrame();
			Destroy(gameObject);
		}
	}
}
