/*
 * Plays the count-to-30 scene by tapping number pads. Play builds the scene, and WaitForTaps steps
 * frames until taps count and the asked pad is at full size, or 200 frames pass, or the game ends.
 * Tap clicks a pad and then waits the same way, so each test reads state only once the scene has
 * settled. Pad skips pads whose collider is off, so pads already found or switched off are never
 * tapped again.
 */
using System.Collections.Generic;
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class Count30Tests
{
	/// <summary>
	/// Not readonly because Play assigns it, not the constructor.
	/// </summary>
	Count30GameScritp game;

	public Count30Tests()
	{
		Engine.Reset();
	}

	void Play()
	{
		game = Scenes.Count30();
		WaitForTaps();
	}

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	/// <summary>
	/// Returns null when no live pad shows the number; the ?. in WaitForTaps relies on this while
	/// the pads are still being laid out.
	/// </summary>
	ObjectSequenceNumberDisplay Pad(int number) =>
		game.Numbers.FirstOrDefault(p => p.currentNumber == number && p.GetComponent<BoxCollider2D>().enabled);

	// Till taps count and the asked pad has grown in: at the second round canClick comes back
	// before the new pads are shown.
	void WaitForTaps()
	{
		for (int i = 0; i < 200 && !(game.canClick && Pad(game.SearchedNumber)?.transform.localScale == Vector3.one) && Engine.ExitCode == null; i++)
			Engine.Step();
	}

	void Tap(ObjectSequenceNumberDisplay pad)
	{
		Engine.Click(pad.transform.position);
		WaitForTaps();
	}

	[Fact]
	public void FindingEveryAskedNumberWinsAfterOneToThirtyThenThirtyAtRandom()
	{
		Play();
		var first = new List<int>();
		var second = new List<int>();
		// 70 is a cap above the 60 numbers asked over both rounds.
		for (int i = 0; i < 70 && Engine.ExitCode == null; i++)
		{
			(game.levelIndex == 0 ? first : second).Add(game.SearchedNumber);
			var pad = Pad(game.SearchedNumber);
			Tap(pad);
			// A pad found in the first round shrinks to zero scale; the check is skipped once the
			// game has ended.
			if (Engine.ExitCode == null && game.levelIndex == 0)
				Assert.Equal(Vector3.zero, pad.transform.localScale);
		}
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(Enumerable.Range(1, 30), first);
		Assert.Equal(Enumerable.Range(1, 30), second.OrderBy(n => n));
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void EachWrongPadCostsALifeOnceTillTheLastLoses()
	{
		Play();
		var wrong = game.Numbers.Where(p => p.currentNumber != game.SearchedNumber).ToArray();
		Tap(wrong[0]);
		// Tapping the same wrong pad again does not cost a second life.
		Tap(wrong[0]);
		Assert.Equal(2, Lives);
		Tap(wrong[1]);
		Assert.Equal(1, Lives);
		Assert.True(Pad(game.SearchedNumber).GetComponent<BoxCollider2D>().enabled);
		Tap(wrong[2]);
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void EachNumberGetsAFreshTurnOfTheNeedleAndEveryFullTurnCostsALife()
	{
		Play();
		// Tapping 1.5 s before the needle's full turn restarts it. Another turn less 1.5 s keeps
		// all lives, and 2 s more passes the full turn and costs one.
		Engine.Run(game.timerRotTime - 1.5f);
		Tap(Pad(game.SearchedNumber));
		Engine.Run(game.timerRotTime - 1.5f);
		Assert.Equal(3, Lives);
		Engine.Run(2);
		Assert.Equal(2, Lives);
		// Two more full turns take the last two lives.
		Engine.Run(2 * game.timerRotTime);
		Assert.Equal(0, Engine.ExitCode);
	}
}
