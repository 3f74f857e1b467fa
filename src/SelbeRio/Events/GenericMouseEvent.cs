using UnityEngine;

namespace SelbeRio.Events
{
	/// <summary>
	/// Raises MouseEvent for clicks on this object's collider. The target is the object itself when
	/// T is GameObject, else the T on this object or its parents.
	/// </summary>
	public class GenericMouseEvent<T> : MonoBehaviour where T : Object
	{
		public delegate void MouseDelegate(T target, MouseEventType type);

		public event MouseDelegate MouseEvent;

		private void OnMouseDown()
		{
			raise(MouseEventType.MouseDown);
		}

		private void OnMouseUpAsButton()
		{
			raise(MouseEventType.Clicked);
		}

		private void raise(MouseEventType type)
		{
			if (MouseEvent != null)
			{
				MouseEvent(getTarget(), type);
			}
		}

		private T getTarget()
		{
			if (typeof(T) == typeof(GameObject))
			{
				return gameObject as T;
			}

			return GetComponentInParent<T>();
		}
	}
}
