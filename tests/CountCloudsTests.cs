/*
 * Answers the cloud questions through the digit slots. Enter selects a slot and then clicks a
 * digit button, Fill builds numbers of up to two digits, and Answer fills every slot and presses
 * OK. A and B count the active clouds, so the test computes the right answer itself. The first
 * question adds, and the second, shown by mathSigns[1], takes away.
 */
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class CountCloudsTests
{
	CountClouds game;

	public CountCloudsTests()
	{
		Engine.Reset();
	}

	void Play()
	{
		game = Scenes.CountClouds();
		// One step so the first question's clouds are set before they are counted.
		Engine.Step();
	}

	int Lives => game.lifeHUD.lifes.Count(l => l.activeSelf);

	int A => game.aClouds.Count(c => c.activeSelf);

	// Added clouds in the first question; in the second, the A clouds marked as taken away.
	int B => game.mathSigns[1].activeSelf
		? game.aClouds.Count(c => c.activeSelf && c.transform.GetChild(0).gameObject.activeSelf)
		: game.bClouds.Count(c => c.activeSelf);

	/// <summary>
	/// Selects the slot by clicking its parent's position, then enters the digit from
	/// numbersToClick.
	/// </summary>
	void Enter(ObjectSequence slot, int digit)
	{
		Engine.Click(slot.transform.parent.position);
		Engine.Click(game.numbersToClick[digit].transform.position);
	}

	/// <summary>
	/// slots[0] holds the units and slots[1] the tens. The tens slot is filled only from 10 up: 14
	/// enters 1 and then 4, while 7 leaves the tens slot empty.
	/// </summary>
	void Fill(ObjectSequence[] slots, int number)
	{
		if (number >= 10)
			Enter(slots[1], number / 10);
		Enter(slots[0], number % 10);
	}

	void Answer(int a, int b, int result)
	{
		Fill(game.aNumbers, a);
		Enter(game.bNumber, b);
		Fill(game.resultNumbers, result);
		Engine.Click(game.okButton.transform.position);
	}

	[Fact]
	public void AddingThenTakingAwayTheCountedCloudsWins()
	{
		Play();
		Answer(A, B, A + B);
		Engine.Run(2);
		Assert.True(game.mathSigns[1].activeSelf);
		Answer(A, B, A - B);
		Engine.Run(1);
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(3, Lives);
	}

	[Fact]
	public void EachWrongAnswerCostsALifeAndClearsTheDigitsTillTheLastLoses()
	{
		Play();
		// The counts are read once, so every answer below is for the same question, which stays
		// after a wrong answer.
		int a = A, b = B;
		Answer(a, b, a + b + 1);
		Assert.Equal(2, Lives);
		Assert.DoesNotContain(game.aNumbers.Concat(game.resultNumbers).Append(game.bNumber), d => d.gameObject.activeSelf);
		// The result matches a + 1 + b but not the counted clouds, so the answer is still judged
		// wrong.
		Answer(a + 1, b, a + b + 1);
		Assert.Equal(1, Lives);
		Answer(a, b, a + b - 1);
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void ATensSlotRefusesZeroAndAFilledSlotKeepsItsDigitTillErased()
	{
		Play();
		Answer(A, B, A + B);
		Engine.Run(2);
		int a = A, b = B, result = a - b;
		// A zero in the tens slot is refused, so the slot stays hidden.
		Enter(game.aNumbers[1], 0);
		Assert.False(game.aNumbers[1].gameObject.activeSelf);
		// The tens slot is still selected, so this click puts the real tens digit in it.
		Engine.Click(game.numbersToClick[a / 10].transform.position);
		Enter(game.aNumbers[0], a % 10);
		// b + 1 fills the slot. The next digit click does not replace it, and only after the
		// eraser does b take its place.
		Enter(game.bNumber, b + 1);
		Engine.Click(game.numbersToClick[b].transform.position);
		Assert.Equal(b + 1, game.bNumber.CurrentChildIndex);
		Engine.Click(game.eraserButton.transform.position);
		Engine.Click(game.numbersToClick[b].transform.position);
		Fill(game.resultNumbers, result);
		Engine.Click(game.okButton.transform.position);
		Engine.Run(1);
		Assert.Equal(1, Engine.ExitCode);
	}
}
