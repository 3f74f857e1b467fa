/*
 * Catches objects entering the shield's trigger, destroys them and grows a progress bar by
 * IncreaseIndex, capped at 1. When the bar's tween ends at 0.99 or more, objects tagged thunder
 * are removed and CloudController's spawning stops. The game then ends as GOOD half a second
 * later.
 */
using DG.Tweening;
using SelbeRio.Events;
using UnityEngine;

public class ShieldController : MonoBehaviour
{
	private GameObject main;
	private CloudController mainScript;
	public Transform Barr;
	public float IncreaseIndex;
	public float BarrIndex;

	private void Start()
	{
		main = GameObject.Find("SCRIPT");
		mainScript = main.GetComponent<CloudController>();
		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ShieldTriggerEntered;
	}

	private void ShieldTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		mainScript.sManager.Play(mainScript.GoodFXClip);
		// Killing its tweens keeps them from running on to completion on the destroyed object.
		other.transform.DOKill();
		Destroy(other.gameObject);
		Debug.Log("GOOD!");
		BarrIndex += IncreaseIndex;
		// For example, 0.8 plus an IncreaseIndex of 0.25 gives 1.05, which is stored as 1.
		if (BarrIndex > 1)
		{
			BarrIndex = 1;
		}

		Barr.transform.DOScaleX(BarrIndex, 0.3f).OnComplete(CheckForEndGame);
	}

	public void CheckForEndGame()
	{
		if (Barr.transform.localScale.x >= 0.99f)
		{
			Debug.Log("END GAME GOOD!");
			var thunders = GameObject.FindGameObjectsWithTag("thunder");
			foreach (var thund in thunders)
			{
				Destroy(thund);
			}

			mainScript.StopAllCoroutines();
			Invoke("DoEndGame", 0.5f);
		}
	}

	public void DoEndGame()
	{
		DOTween.KillAll();
		mainScript.die(CloudController.GOOD);
	}
}
