/*
 * Forwards the first "cat" trigger contact to the linked butterfly as a scare at the cat's X, then
 * unsubscribes and destroys this object, so each check fires only once.
 */
using UnityEngine;
using SelbeRio.Events;

public class ButterflyRangeCheck : MonoBehaviour {

	public ButterflyController butterflyController;

	void Start(){
		gameObject.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += ButterflyTriggerEntered;
	}

	void ButterflyTriggerEntered (ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.tag == "cat") {
			
			eventTarget.TriggerEntered -= ButterflyTriggerEntered;

			butterflyController.ScareButterfly (other.transform.position.x);

			Destroy (gameObject);
		} 
	}	
}
