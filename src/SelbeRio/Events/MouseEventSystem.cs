using UnityEngine;

namespace SelbeRio.Events
{
	/// <summary>
	/// Mouse events whose target is this GameObject.
	/// </summary>
	public class MouseEventSystem : GenericMouseEvent<GameObject>
	{
	}
}
