/*
 * Picks one of three spheres by index, and the one showing the largest number is the right pick.
 * The constructor waits 2 s for the first round, and Pick waits out the round after a click.
 * Largest uses IndexOf on the maximum, so with a tie it takes the first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SphereTests
{
	readonly SphereNumberGame game;

	public SphereTests()
	{
		Engine.Reset();
		game = Scenes.Sphere();
		Engine.Run(2);
	}

	int[] Shown => game.Numbers.Select(n => n.currentNumber).ToArray();

	int Largest => System.Array.IndexOf(Shown, Shown.Max());

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	// Long enough for the picked sphere's flight and glow and the next round's rise.
	void Pick(int sphere)
	{
		Engine.Click(game.SphereSequence[sphere].transform.position);
		Engine.Run(6.5f);
	}

	[Fact]
	public void PickingTheLargestEveryRoundWins()
	{
		var shown = new List<int>();
		for (int round = 0; round < 10 && Engine.ExitCode == null; round++)
		{
			// Collects every shown number to check across the whole game.
			shown.AddRange(Shown);
			Pick(Largest);
		}
		Assert.Equal(1, Engine.ExitCode);
		// Three numbers per round, all distinct across ToAsk rounds and all between 10 and 30.
		Assert.Equal(game.ToAsk * 3, shown.Distinct().Count());
		Assert.All(shown, n => Assert.InRange(n, 10, 30));
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void AWrongSphereCostsALifeAndIsSwitchedOffTillTheLastLoses()
	{
		int[] wrong = Enumerable.Range(0, 3).Where(i => i != Largest).ToArray();
		Pick(wrong[0]);
		Assert.Equal(2, Lives);
		// A wrong sphere already picked is switched off, so picking it again costs nothing.
		Pick(wrong[0]);
		Assert.Equal(2, Lives);
		Pick(wrong[1]);
		Assert.Equal(1, Lives);
		Pick(Largest);
		// Asked counts only right picks.
		Assert.Equal(1, game.Asked);
		Pick(Enumerable.Range(0, 3).First(i => i != Largest));
		Assert.Equal(0, Engine.ExitCode);
	}
}
