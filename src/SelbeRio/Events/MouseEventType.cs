namespace SelbeRio.Events
{
	/// <summary>
	/// The scripts use several names for the same two events; the aliases share their values.
	/// </summary>
	public enum MouseEventType
	{
		/// <summary>Raised from OnMouseDown.</summary>
		MouseDown,
		/// <summary>Raised from OnMouseUpAsButton: released over the object it was pressed on.</summary>
		Clicked,
		MOUSE_DOWN = MouseDown,
		POINTER_DOWN = MouseDown,
		CLICK = Clicked,
		PointerClick = Clicked
	}
}
