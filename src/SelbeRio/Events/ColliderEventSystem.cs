/*
 * Forwards every 2D trigger entry on this object to TriggerEntered subscribers, with the other
 * collider.
 */
using UnityEngine;

namespace SelbeRio.Events
{
	public class ColliderEventSystem : MonoBehaviour
	{
		public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

		public event ColliderDelegate TriggerEntered;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (TriggerEntered != null)
			{
				// Passing itself lets one shared handler tell which object was entered.
				TriggerEntered(this, other);
			}
		}
	}
}
