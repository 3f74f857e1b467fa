/*
 * Answers difference questions by picking one of three trees that show candidate results. Terms is
 * read from whichever calculation display is active, and Difference subtracts the later terms from
 * the first. The shovels draw the question: one per unit of the first term, with child markers for
 * the amounts taken away. The constructor waits 3 s for the first question.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MathTreesTests
{
	readonly MathTreesCalculation game;

	public MathTreesTests()
	{
		Engine.Reset();
		game = Scenes.MathTrees();
		Engine.Run(3);
	}

	bool OfThree => game.Equation.CurrentChildIndex == 1;

	int[] Terms => (OfThree ? game.MultipleCalculation.Take(3) : game.SimpleCalculation.Take(2)).Select(t => t.currentNumber).ToArray();

	/// <summary>
	/// Terms 8, 2 and 3 give 8 - 5 = 3.
	/// </summary>
	int Difference => Terms[0] - Terms.Skip(1).Sum();

	int[] Offered => game.ResultNumberSequence.Select(t => t.currentNumber).ToArray();

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	/// <summary>
	/// The filter is applied only to active shovels.
	/// </summary>
	int ShovelsShowing(Func<GameObject, bool> shows) => game.Shovels.Count(s => s.activeSelf && shows(s));

	// Long enough for the picked tree's flight and the next question's shovels.
	void Pick(int tree)
	{
		Engine.Click(game.ResultNumberSequence[tree].transform.position);
		Engine.Run(6);
	}

	[Fact]
	public void ThreeDifferencesOfTwoThenThreeOfThreeWin()
	{
		for (int asked = 0; asked < 10 && Engine.ExitCode == null; asked++)
		{
			// The first three questions have two terms and later ones three.
			Assert.Equal(asked >= 3, OfThree);
			int[] terms = Terms;
			Assert.True(Difference > 0 && terms[1] <= 5);
			// A shovel for each of the first term, a marker on each one taken away.
			Assert.Equal(terms[0], ShovelsShowing(s => true));
			Assert.Equal(terms[1], ShovelsShowing(s => s.transform.GetChild(0).gameObject.activeSelf));
			Assert.Equal(OfThree ? terms[2] : 0, ShovelsShowing(s => s.transform.GetChild(1).gameObject.activeSelf));
			// The three offers are distinct, so IndexOf finds the one correct tree.
			Assert.Equal(3, Offered.Distinct().Count());
			Pick(Array.IndexOf(Offered, Difference));
		}
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void AWrongTreeCostsALifeAndIsSwitchedOffTillTheLastLoses()
	{
		int[] wrong = Enumerable.Range(0, 3).Where(i => Offered[i] != Difference).ToArray();
		Pick(wrong[0]);
		Assert.Equal(2, Lives);
		Pick(wrong[0]);
		Assert.Equal(2, Lives);
		Pick(wrong[1]);
		Assert.Equal(1, Lives);
		// A right answer with one life left lets the game go on to the next question.
		Pick(Array.IndexOf(Offered, Difference));
		Assert.Null(Engine.ExitCode);
		// A wrong tree on the next question takes the last life.
		Pick(Enumerable.Range(0, 3).First(i => Offered[i] != Difference));
		Assert.Equal(0, Engine.ExitCode);
	}
}
