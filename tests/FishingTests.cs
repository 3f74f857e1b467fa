/*
 * Catches each target number as a tens fish plus a units fish, judged a second after the second
 * tap. Play builds the scene and waits 0.6 s for the fish. Fish finds the sequence with a given
 * frame whose FishNumbers entry shows the number; Single throws unless exactly one matches.
 */
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class FishingTests
{
	FishingGameScript game;

	public FishingTests()
	{
		Engine.Reset();
	}

	void Play()
	{
		game = Scenes.Fishing();
		Engine.Run(0.6f);
	}

	int Lives => game.lifeHud.lifes.Count(l => l.activeSelf);

	int Target => game.PelicanNumber.currentNumber;

	// Frame 0 shows a tens fish, frame 2 a units fish.
	ObjectSequence Fish(int number, int frame) =>
		game.FishSequence.Where((f, i) => f.CurrentChildIndex == frame && game.FishNumbers[i].currentNumber == number).Single();

	/// <summary>
	/// For target 47, Tens looks for 40 on frame 0 and Units for 7 on frame 2.
	/// </summary>
	ObjectSequence Tens => Fish(Target / 10 * 10, 0);

	ObjectSequence Units => Fish(Target % 10, 2);

	void Tap(ObjectSequence fish) => Engine.Click(fish.CurrentChild.transform.position);

	// The pair is judged a second after the second pick.
	void Pick(ObjectSequence first, ObjectSequence second)
	{
		Tap(first);
		Tap(second);
		Engine.Run(1.1f);
	}

	[Fact]
	public void CatchingTheTensAndUnitsOfEveryTargetWins()
	{
		Play();
		for (int i = 0; i < 10 && Engine.ExitCode == null; i++)
		{
			// Targets never end in 0, so a units fish always exists.
			Assert.NotEqual(0, Target % 10);
			ObjectSequence tens = Tens, units = Units;
			// The units fish is picked first, which still counts. Caught fish move to frame 1 for
			// tens and frame 3 for units.
			Pick(units, tens);
			Assert.Equal(1, tens.CurrentChildIndex);
			Assert.Equal(3, units.CurrentChildIndex);
			// Waits 3 s for the next target.
			Engine.Run(3);
		}
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(game.ToAsk, game.Asked);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void EachWrongPairCostsALifeTillTheLastLoses()
	{
		Play();
		// A tens fish that is not the target's: 20 when the target is in the teens, otherwise 10.
		ObjectSequence otherTens = Fish(Target / 10 == 1 ? 20 : 10, 0);
		ObjectSequence otherUnits = game.FishSequence.First(f => f.CurrentChildIndex == 2 && f != Units);
		Pick(Tens, otherUnits);
		Engine.Run(1.5f);
		Assert.Equal(2, Lives);
		Pick(Tens, otherTens);
		Engine.Run(1.5f);
		Assert.Equal(1, Lives);
		// Wrong pairs leave Asked at 0.
		Assert.Equal(0, game.Asked);
		Pick(otherTens, Units);
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void TappingThePickedFishAgainDropsIt()
	{
		Play();
		Tap(Tens);
		// The second tap drops the first pick, so the Pick below is judged as a fresh pair.
		Tap(Tens);
		Pick(Tens, Units);
		Assert.Equal(1, game.Asked);
		Assert.Equal(3, Lives);
	}
}
