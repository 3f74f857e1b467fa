using SelbeRio.Visual;

namespace SelbeRio.Events
{
	/// <summary>
	/// Mouse events whose target is the ObjectSequence on this object or a parent, so it can sit on
	/// one of the sequence's frames.
	/// </summary>
	public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
	{
	}
}
