using UnityEngine;

namespace SelbeRio.Events
{
	public static class ExtensionMethods
	{
		public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			if (component == null)
			{
				component = gameObject.AddComponent<T>();
			}

			return component;
		}

		/// <summary>
		/// Turns the transform about z so that its x axis points at the target.
		/// </summary>
		public static void LookAt2D(this Transform transform, Vector3 target)
		{
			Vector3 direction = target - transform.position;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0, 0, angle);
		}
	}
}
