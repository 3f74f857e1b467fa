using UnityEngine;

namespace SelbeRio.Visual
{
	/// <summary>
	/// Shows a number with one ObjectSequence per digit, whose children are the digits 0 to 9.
	/// </summary>
	public class ObjectSequenceNumberDisplay : MonoBehaviour
	{
		/// <summary>
		/// Most significant digit first, so the last one is the units.
		/// </summary>
		public ObjectSequence[] numbers;

		public int currentNumber;

		/// <summary>
		/// Leading zero digits are hidden; the units always show, so 7 on two digits hides
		/// numbers[0].
		/// </summary>
		public void setNumber(int number)
		{
			currentNumber = number;
			int rest = number;
			for (int i = numbers.Length - 1; i >= 0; i--)
			{
				numbers[i].setCurrentChildIndex(rest % 10);
				numbers[i].gameObject.SetActive(i == numbers.Length - 1 || rest > 0);
				rest /= 10;
			}
		}
	}
}
