using System;
using System.Collections;
using SelbeRio.GameUtil.RandomizerRules;

namespace SelbeRio.GameUtil
{
	/// <summary>
	/// Random numbers from min to max inclusive, dealt by its randomRule.
	/// </summary>
	public class Randomizer
	{
		public SemiRandom randomRule;

		private readonly int min;
		private readonly int max;
		private readonly bool autoReset;

		/// <summary>
		/// With autoReset the rule refills itself when it runs out; without it the caller resets it.
		/// </summary>
		public Randomizer(int min, int max, bool autoReset = true)
			: this(min, max, new SemiRandom(min, max), autoReset)
		{
		}

		/// <summary>
		/// Deals the indices of the list.
		/// </summary>
		public Randomizer(IList list, bool autoReset)
			: this(0, list.Count - 1, autoReset)
		{
		}

		private Randomizer(int min, int max, SemiRandom randomRule, bool autoReset)
		{
			this.min = min;
			this.max = max;
			this.randomRule = randomRule;
			this.autoReset = autoReset;
		}

		/// <summary>
		/// Deals the indices of items with the rule T, refilling when they run out.
		/// </summary>
		public static Randomizer CreateRandomizer<T>(Array items) where T : SemiRandom
		{
			int max = items.Length - 1;
			var rule = (T)Activator.CreateInstance(typeof(T), 0, max);
			return new Randomizer(0, max, rule, true);
		}

		/// <summary>
		/// The next dealt number, or with allowRepeat any number in the range.
		/// </summary>
		public int getRandom(bool allowRepeat = false)
		{
			if (allowRepeat)
			{
				return UnityEngine.Random.Range(min, max + 1);
			}

			if (!randomRule.hasNumbersLeft())
			{
				if (!autoReset)
				{
					throw new InvalidOperationException("Randomizer ran out of numbers; call randomRule.Reset() first");
				}

				randomRule.Reset();
			}

			return randomRule.getNext();
		}
	}
}
