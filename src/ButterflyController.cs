/*
 * Moves a butterfly back and forth along X without end. Each move picks a random target, turns the
 * sprite toward it and runs a linear DOTween move whose completion callback starts the next move.
 * A scare stops the current tween, plays the startled animation and rebuilds the time calculator
 * with a faster setting. One second later it sends the butterfly to the side of the given X that
 * it is already on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SelbeRio.Visual;

public class ButterflyController : MonoBehaviour {

	public float minX = -16;
	public float maxX = 19;

	public float timeCalcSpeed = 0.5f;

	private Transform thisTransform;
	private SpriteRenderer thisRenderer;
	private Animator thisAnimator;
	private TimeCalculator timeCalc;
	
	void Start () {
		thisTransform = transform;
		thisRenderer = gameObject.GetComponent<SpriteRenderer> ();
		thisAnimator = gameObject.GetComponent<Animator> ();
		timeCalc = new TimeCalculator (1, timeCalcSpeed);
		MoveButterfly ();
	}

	public void ScareButterfly(float catX){

		thisTransform.DOKill ();
		//flip if neccesary
		if (thisTransform.position.x < catX) {
			if (thisRenderer.flipX)
				thisRenderer.flipX = false;
		} else {
			if (!thisRenderer.flipX)
				thisRenderer.flipX = true;
		}
		thisAnimator.Play ("speriat_fluture", 0);

		timeCalcSpeed = 0.4f;
		timeCalc = new TimeCalculator (1, timeCalcSpeed);

		StartCoroutine (WaitInShock (catX));
	}

	IEnumerator WaitInShock(float catX){
		yield return new WaitForSeconds (1f);
		MoveButterfly (catX);
	}

	public void MoveButterfly(float catX = 0){
		float toX;
		// A catX of exactly 0 selects the full minX..maxX range, so a scare coming from X 0
		// behaves like an ordinary move.
		if (catX == 0)
			toX = UnityEngine.Random.Range (minX, maxX);
		else { 
			if (thisTransform.position.x < catX)
				toX = UnityEngine.Random.Range (minX, catX - 1);
			else
				toX = UnityEngine.Random.Range (catX + 1, maxX);
		}

		if (toX > thisTransform.position.x) {
			if (thisRenderer.flipX)
				thisRenderer.flipX = false;
		} else {
			if (!thisRenderer.flipX)
				thisRenderer.flipX = true;
		}

		float time = timeCalc.calcTime (thisTransform.position, new Vector3(toX, thisTransform.position.y, 0));

		// The duration is varied randomly between 80% and 120% so that butterflies drift out of
		// step.
		thisTransform.DOMoveX (toX, time * UnityEngine.Random.Range(0.8f, 1.2f), false).SetEase (Ease.Linear).OnComplete (delegate {
			MoveButterfly ();
		});
	}
}
