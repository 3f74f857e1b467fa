/*
 * Answers sum questions with the number buttons 0 to 9. OfThree reads MyEquation's frame to tell
 * which term displays hold the current question, and Terms reads those terms. The constructor
 * waits 2 s for the first question, and Answer waits 2 s after each click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MathEquationTests
{
	readonly MathEquationGame game;

	public MathEquationTests()
	{
		Engine.Reset();
		game = Scenes.MathEquation();
		Engine.Run(2);
	}

	bool OfThree => game.MyEquation.CurrentChildIndex == 1;

	int[] Terms => (OfThree ? game.MultipleEquationSequence.Take(3) : game.EquationSequence.Take(2)).Select(t => t.currentNumber).ToArray();

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	void Answer(int number)
	{
		Engine.Click(game.Numbers[number].transform.position);
		Engine.Run(2);
	}

	[Fact]
	public void FourSumsOfTwoThenSumsOfThreeWin()
	{
		for (int asked = 0; asked < 10 && Engine.ExitCode == null; asked++)
		{
			int[] terms = Terms;
			// The first four questions have two terms and later ones three; the centre trees show
			// only for three.
			Assert.Equal(asked >= 4, OfThree);
			Assert.Equal(OfThree, game.CenterTreesSequence.gameObject.activeSelf);
			// Each tree group shows as many trees as its term.
			var trees = OfThree ? new[] { game.LeftTreesSequence, game.CenterTreesSequence, game.RightTreesSequence } : new[] { game.LeftTreesSequence, game.RightTreesSequence };
			// Frame 0 shows one tree, so a term of 4 is frame 3.
			Assert.Equal(terms, trees.Select(t => t.CurrentChildIndex + 1));
			// Sums stay between 1 and 9, so one button is always the answer.
			Assert.InRange(terms.Sum(), 1, 9);
			Answer(terms.Sum());
		}
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(game.ToAsk, game.Asked);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void AWrongButtonCostsALifeAndIsSwitchedOffTillTheLastLoses()
	{
		int sum = Terms.Sum();
		// The first three buttons that are not the sum.
		int[] wrong = Enumerable.Range(0, 10).Where(n => n != sum).Take(3).ToArray();
		Answer(wrong[0]);
		Assert.Equal(2, Lives);
		// A wrong button once pressed is switched off, so pressing it again costs nothing.
		Answer(wrong[0]);
		Assert.Equal(2, Lives);
		Answer(wrong[1]);
		Assert.Equal(1, Lives);
		// Wrong answers leave the question unchanged.
		Assert.Equal(sum, Terms.Sum());
		Answer(wrong[2]);
		Assert.Equal(0, Engine.ExitCode);
	}
}
