using System.Linq;
using UnityEngine;
using Xunit;

public class GlobeTests
{
	readonly GlobeGame game;
	readonly GlobeController[] planets;

	public GlobeTests()
	{
		Engine.Reset();
		game = Scenes.Globe();
		planets = game.globeControllers;
	}

	void Send(GlobeController from, GlobeController to)
	{
		Engine.Click(from.transform.position);
		Engine.Click(to.transform.position);
	}

	[Fact]
	public void TimedSendsWinBothRounds()
	{
		// The computer's dice decide much of this game: the sends below win with this seed.
		Random.InitState(171);
		float lastMove = -10;
		int rounds = 0;
		while (Engine.ExitCode == null && Time.time < 300)
		{
			bool allMine = planets.All(p => p.isPlayersGlobe);
			Engine.Step();
			if (!allMine && planets.All(p => p.isPlayersGlobe))
				rounds++;
			if (GameObject.Find("red(Clone)") != null && Time.time - lastMove > 2.5f)
				lastMove = Time.time;
			// Sent 3.1 s after a computer move, the points land just after the next move, which may
			// have halved the target.
			if (game.canClick && Mathf.Abs(Time.time - lastMove - 3.1f) < 0.01f)
			{
				var mine = planets.Where(p => p.isPlayersGlobe).OrderByDescending(p => p.globeNumber).FirstOrDefault();
				var theirs = planets.Where(p => !p.isPlayersGlobe).OrderBy(p => p.globeNumber).FirstOrDefault();
				if (mine != null && theirs != null && mine.globeNumber > theirs.globeNumber)
					Send(mine, theirs);
			}
		}

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(game.toAsk, rounds);
	}

	[Fact]
	public void HalfThePointsRoundedUpLowerAPlanetAndTakeItAtZero()
	{
		game.AIMoveTimer = 100;
		foreach (var planet in planets)
			planet.increaseAmount = 0;
		planets[0].globeNumber = 21;
		planets[1].globeNumber = 16;
		Engine.Step();

		Send(planets[0], planets[1]);
		Assert.Equal(10, planets[0].globeNumber);
		Engine.Run(2.1f);
		Assert.Equal(5, planets[1].globeNumber);
		Assert.False(planets[1].isPlayersGlobe);

		Send(planets[0], planets[1]);
		Engine.Run(2.1f);
		Assert.Equal(5, planets[0].globeNumber);
		Assert.True(planets[1].isPlayersGlobe);
		Assert.Equal(0, planets[1].globe.CurrentChildIndex);
		Assert.Equal(0, planets[1].globeNumber);
		Assert.Null(Engine.ExitCode);
	}

	[Fact]
	public void AnAttackLandingWhileTheTargetIsPickedLowersTheSend()
	{
		// One computer planet, so its move always goes to the player's.
		game.globeControllers = new[] { planets[0], planets[1] };
		foreach (var planet in planets)
			planet.increaseAmount = 0;
		planets[0].globeNumber = 10;
		planets[1].globeNumber = 16;
		Engine.Run(6);

		Engine.Click(planets[0].transform.position);
		// The computer's 8, sent at 5 s, land at 7 s.
		Engine.Run(1.2f);
		Assert.Equal(2, planets[0].globeNumber);
		Engine.Click(planets[1].transform.position);
		Assert.Equal(1, planets[0].globeNumber);
		Engine.Run(2.1f);
		Assert.Equal(7, planets[1].globeNumber);
	}

	[Fact]
	public void LosingTheLastPlanetLosesTwoSecondsLater()
	{
		planets[0].globeNumber = 0;
		planets[0].increaseAmount = 0;
		// Each computer move sends to the player's planet on a coin toss.
		while (planets[0].isPlayersGlobe && Time.time < 200)
			Engine.Step();

		Assert.Equal(1, planets[0].globe.CurrentChildIndex);
		Engine.Run(1.9f);
		Assert.Null(Engine.ExitCode);
		Engine.Run(0.2f);
		Assert.Equal(0, Engine.ExitCode);
	}
}
