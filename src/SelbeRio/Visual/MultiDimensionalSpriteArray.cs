using SelbeRio.Common;

namespace SelbeRio.Visual
{
	/// <summary>
	/// A row of sequences, so the inspector can hold an array of them (numbers[q][1]).
	/// </summary>
	[System.Serializable]
	public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
	{
		public MultiDimensionalSpriteArray(int size) : base(size) { }
	}
}
