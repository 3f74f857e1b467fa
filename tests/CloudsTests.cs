/*
 * Plays the clouds scene by steering the shield with the mouse and running the shared Engine for
 * simulated seconds. Each test builds the scene fresh in the constructor, then reads the exit
 * code, the shield's bar scale and the active life icons. A win is exit code 1, a loss is 0, and
 * null means the game is still running.
 */
using System;
using System.IO;
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class CloudsTests
{
	readonly CloudController game;
	readonly ShieldController shield;

	public CloudsTests()
	{
		Engine.Reset();
		game = Scenes.Clouds();
		shield = GameObject.Find("shield").GetComponent<ShieldController>();
	}

	/// <summary>
	/// Counts the life icons that are still active, so 3 means no life has been lost yet.
	/// </summary>
	int LivesLeft() => game.lifeHud.lifes.Count(life => life.activeSelf);

	// Every bolt flies to (0, -5), so there the shield meets them all.
	static readonly Vector3 Catching = new Vector3(0, -3.5f, 0);

	[Fact]
	public void CatchingFourBoltsWins()
	{
		Engine.MoveMouse(Catching);
		Engine.Run(40);

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(1, shield.Barr.localScale.x, 3);
		Assert.Equal(3, LivesLeft());
	}

	[Fact]
	public void LandingBoltsTakeTheLives()
	{
		Engine.MoveMouse(new Vector3(8, -4, 0));
		var head = GameObject.Find("Pelican").GetComponent<ObjectSequence>();
		// Steps one frame at a time until the first life goes, with a cap of 1000 frames so a bolt
		// that never lands cannot hang the test.
		for (int i = 0; i < 1000 && LivesLeft() == 3; i++)
			Engine.Step();
		// Right after a life is lost the pelican sequence is on frame 1, and within 0.6 s it is
		// back on frame 0.
		Assert.Equal(1, head.CurrentChildIndex);
		Engine.Run(0.6f);
		Assert.Equal(0, head.CurrentChildIndex);

		Engine.Run(60);
		Assert.Equal(0, Engine.ExitCode);
		Assert.Equal(0, shield.Barr.localScale.x);
	}

	[Fact]
	public void EveryThunderClipPlays()
	{
		// A bar that never fills keeps the clouds striking.
		shield.IncreaseIndex = 0;
		Engine.MoveMouse(Catching);
		// Console output is captured because each played clip is logged as "sound: " plus its
		// name. The finally block puts the real writer back even if the run throws.
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Engine.Run(90);
		}
		finally
		{
			Console.SetOut(console);
		}

		// After 90 s the bar has not filled, so the game has neither been won nor lost.
		Assert.Null(Engine.ExitCode);
		Assert.All(game.ThunderFX, clip => Assert.Contains("sound: " + clip.name, log.ToString()));
	}
}
