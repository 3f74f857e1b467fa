/*
 * Answers sum questions on the keypad. Numbers[0] and Numbers[1] hold the terms and Numbers[2] the
 * typed answer. Play waits 1.5 s for the first question, and Type enters an answer digit by digit
 * and waits for the judgement. Tests then check lives, the exit code and how many questions were
 * asked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GatherTests
{
	GatherEquationScript game;

	public GatherTests()
	{
		Engine.Reset();
	}

	void Play()
	{
		game = Scenes.Gather();
		Engine.Run(1.5f);
	}

	int Sum => game.Numbers[0].currentNumber + game.Numbers[1].currentNumber;

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	// Tens first; each key waits out the press animation, and the answer is judged 0.5 s after.
	void Type(int number)
	{
		foreach (char digit in number.ToString())
		{
			// Subtracting '0' turns the digit character into its key index: '7' gives 7.
			Engine.Click(game.NumPad[digit - '0'].transform.position);
			Engine.Run(0.5f);
		}
		Engine.Run(0.5f);
	}

	[Fact]
	public void TypingEverySumWins()
	{
		Play();
		var asked = new HashSet<string>();
		for (int i = 0; i < 10 && Engine.ExitCode == null; i++)
		{
			int first = game.Numbers[0].currentNumber, second = game.Numbers[1].currentNumber;
			// The first term is larger and the sum stays below 20, so an answer has at most two
			// digits.
			Assert.True(first > second && first + second < 20);
			// HashSet.Add returns false on a repeat, so this fails if a pair is asked twice.
			Assert.True(asked.Add(first + " + " + second));
			Type(Sum);
			Engine.Run(1.5f);
		}
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(game.ToAsk, asked.Count);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void EachWrongSumCostsALifeAndClearsTheTypingTillTheLastLoses()
	{
		Play();
		int sum = Sum;
		for (int lives = 2; lives > 0; lives--)
		{
			// The wrong answer keeps the digit count: 9 becomes 8 and 13 becomes 14.
			Type(sum < 10 ? sum - 1 : sum + 1);
			Assert.Equal(lives, Lives);
			// After a wrong answer the typed digits shrink to zero scale and the question stays
			// the same.
			Assert.All(game.Numbers[2].numbers, digit => Assert.Equal(Vector3.zero, digit.transform.localScale));
			Assert.Equal(sum, Sum);
		}
		Type(sum < 10 ? sum - 1 : sum + 1);
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void ReloadClearsTheTypedTens()
	{
		// The seed makes the run reach a two-digit sum.
		Random.InitState(2);
		Play();
		// One-digit sums are judged at the first key, so play on to a two-digit one.
		while (Sum < 10)
		{
			Type(Sum);
			Engine.Run(1.5f);
		}
		int asked = game.Asked;
		// 2 cannot be the tens digit of a sum below 20. Reload clears it, so the full sum typed
		// next counts as right.
		Engine.Click(game.NumPad[2].transform.position);
		Engine.Run(0.5f);
		Engine.Click(game.ReloadButton.transform.position);
		Type(Sum);
		Assert.Equal(asked + 1, game.Asked);
		Assert.Equal(3, Lives);
	}
}
