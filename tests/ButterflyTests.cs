using System.Linq;
using UnityEngine;
using Xunit;

public class ButterflyTests
{
	readonly ButterflyTycoon game;

	public ButterflyTests()
	{
		Engine.Reset();
		game = Scenes.Butterfly();
	}

	static GameObject AButterfly() => GameObject.FindGameObjectsWithTag("fluture").FirstOrDefault();

	int LivesLeft() => game.lifeHUD.lifes.Count(life => life.activeSelf);

	[Fact]
	public void CatchingTheNeededButterfliesWins()
	{
		// The script's least, for a short play.
		game.butterflyNeededToWin = 3;
		Engine.Click(Vector3.zero);
		Engine.Run(0.6f);
		for (int i = 0; i < 30 && Engine.ExitCode == null; i++)
		{
			var butterfly = AButterfly();
			if (butterfly != null)
				Engine.Click(butterfly.transform.position);
			Engine.Run(1.5f);
		}

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(0, game.proggressBarButterfly.position.x, 3);
	}

	[Fact]
	public void ACatComingNearScaresAButterflyStill()
	{
		Engine.Click(Vector3.zero);
		Engine.Run(0.6f);
		var butterfly = AButterfly();
		var flight = butterfly.GetComponent<Animator>();
		Engine.Click(butterfly.transform.position);
		for (int i = 0; i < 200 && flight.state != "speriat_fluture"; i++)
			Engine.Step();

		Assert.InRange(Mathf.Abs(butterfly.transform.position.x - game.playerTransform.position.x), 2.5f, 3.75f);
		float x = butterfly.transform.position.x;
		Engine.Run(0.1f);
		Assert.Equal(x, butterfly.transform.position.x);
	}

	[Fact]
	public void EnemiesTakeTheLivesOfACatOutOfTheBush()
	{
		Engine.Click(Vector3.zero);
		Engine.Run(0.6f);
		Engine.Click(game.bushTransform.position);
		Engine.Run(0.6f);
		Assert.Equal(game.bushTransform.position, game.playerTransform.position);

		Engine.Run(120);
		Assert.Null(Engine.ExitCode);
		Assert.Equal(3, LivesLeft());

		Engine.Click(Vector3.zero);
		Engine.Run(120);
		Assert.Equal(0, Engine.ExitCode);
	}
}
