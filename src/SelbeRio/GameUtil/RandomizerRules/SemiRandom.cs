using System.Collections.Generic;

namespace SelbeRio.GameUtil.RandomizerRules
{
	/// <summary>
	/// Deals each number from min to max once, in random order, until Reset refills it.
	/// </summary>
	public class SemiRandom
	{
		private readonly int min;
		private readonly int max;
		private readonly List<int> left = new List<int>();

		public SemiRandom(int min, int max)
		{
			this.min = min;
			this.max = max;
			Reset();
		}

		public bool hasNumbersLeft()
		{
			return left.Count > 0;
		}

		public void Reset()
		{
			left.Clear();
			for (int i = min; i <= max; i++)
			{
				left.Add(i);
			}
		}

		internal int getNext()
		{
			int index = UnityEngine.Random.Range(0, left.Count);
			int number = left[index];
			left.RemoveAt(index);
			return number;
		}
	}
}
