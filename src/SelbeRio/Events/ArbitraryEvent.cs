using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
	/// <summary>
	/// An event a scene raises itself, for example from a DOTweenAnimation's onComplete.
	/// </summary>
	public class ArbitraryEvent : MonoBehaviour
	{
		public event UnityAction<GameObject> Done;

		public void RaiseDone()
		{
			if (Done != null)
			{
				Done(gameObject);
			}
		}
	}
}
