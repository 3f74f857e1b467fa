/*
 * Drives a worm level through the engine's test harness. Each test resets the engine, builds the
 * scene, parks the mouse on the head and steps one frame, then moves pickups, obstacles or the
 * mouse and steps. Outcomes are read from the exit code, a two-digit counter and the number of
 * cloned circles in the scene description.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WormTests
{
	readonly WormController game;

	public WormTests()
	{
		Engine.Reset();
		game = Scenes.Worm();
		Engine.MoveMouse(game.transform.position);
		Engine.Step();
	}

	static int TailLength() => Regex.Matches(Engine.Describe(), @"circle\(Clone\)").Count;

	/// <summary>
	/// The units digit comes from numbers[0], and the tens digit only while numbers[1] is active;
	/// indices 1 and 3 with tens shown give 31.
	/// </summary>
	int Counter() => game.numbers[0].CurrentChildIndex + (game.numbers[1].gameObject.activeSelf ? 10 * game.numbers[1].CurrentChildIndex : 0);

	static WormNumberController Pickup(int i) => GameObject.Find("number" + i).GetComponent<WormNumberController>();

	/// <summary>
	/// Puts the named pickup or obstacle on the head for one frame.
	/// </summary>
	void Touch(string name)
	{
		GameObject.Find(name).transform.position = game.transform.position;
		Engine.Step();
	}

	[Fact]
	public void EatingEveryNumberAndDodgingTheObstaclesWinsAtTheLevelsEnd()
	{
		int eaten = 0;
		for (int i = 1; i <= 3; i++)
		{
			var pickup = Pickup(i);
			eaten += pickup.number;
			Engine.MoveMouse(new Vector3(-4, pickup.transform.position.y, 0));
			// Unity's null check turns true once the pickup is destroyed, and the 500-frame cap
			// makes a miss fail the assert instead of looping forever.
			for (int frame = 0; pickup != null && frame < 500; frame++)
				Engine.Step();
			Assert.True(pickup == null);
			// Turning away only once the column has passed keeps clear of its obstacle.
			Engine.Run(1);
		}
		Engine.Run(10);

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(eaten, Counter());
		Assert.Equal(eaten, TailLength());
		Assert.Equal(new Vector3(-30, 0, 0), game.bgAnimation.transform.position);
	}

	[Fact]
	public void ANumberGrowsTheTailUpTo31AndAnObstacleTakesItsNumberOff()
	{
		Pickup(1).number = 20;
		Pickup(2).number = 15;

		Touch("number1");
		Assert.Equal(20, Counter());
		Assert.Equal(20, TailLength());
		Touch("number2");
		// 20 + 15 is 35, but the count stops at 31.
		Assert.Equal(31, Counter());
		Assert.Equal(31, TailLength());
		Touch("obstacle2");
		// 31 minus obstacle2's 5 gives 26.
		Assert.Equal(26, Counter());
		Assert.Equal(26, TailLength());
		Assert.Null(GameObject.Find("obstacle2"));
		Assert.Null(Engine.ExitCode);
	}

	[Fact]
	public void AnObstacleAboveTheCountLosesAndStopsTheLevel()
	{
		Touch("number1");
		Touch("obstacle3");

		// Exit code 0 marks a loss and 1 a win.
		Assert.Equal(0, Engine.ExitCode);
		Assert.Equal(0, Counter());
		Assert.Equal(0, TailLength());
		var level = game.bgAnimation.transform.position;
		for (int frame = 0; frame < 50; frame++)
			Engine.Step();
		Assert.Equal(level, game.bgAnimation.transform.position);
	}
}
