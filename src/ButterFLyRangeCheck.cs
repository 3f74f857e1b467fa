using UnityEngine;
using SelbeRio.Events;

public class ButterfLyRangeCheck : MonoBehaviour {

	public ButterflyController butterflyController;

	void Start(){
		ColliderEventSystem colSys = gameObject.GetOrAddComponent<ColliderEventSystem> ();
		colSys.TriggerEntered += new ColliderEventSystem.ColliderDelegate (ButterflyTriggerEntered);
	}

	void ButterflyTriggerEntered (ColliderEventSystem eventTarget, Collider2D other)
	{
		// Only the cat scares the butterfly. The handler is removed and this object destroyed, so
		// it fires once at most.
		if (other.tag == "cat") {
			
			eventTarget.TriggerEntered -= new ColliderEventSystem.ColliderDelegate (ButterflyTriggerEntered);

			butterflyController.ScareButterfly (other.transform.position.x);

			Destroy (gameObject);
		} 
	}	
}
