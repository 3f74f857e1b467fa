using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class BirdsTests
{
	readonly MainScript game;

	public BirdsTests()
	{
		Engine.Reset();
		game = Scenes.Birds();
	}

	int LivesLeft() => game.lifeHud.lifes.Count(life => life.activeSelf);

	/// <summary>
	/// Where the first shown target or cloud whose frame name passes the test can be clicked, read
	/// off the scene as a player reads it; null when none is in the clear.
	/// </summary>
	static Vector3? Find(string root, System.Func<string, bool> frame)
	{
		foreach (Match m in Regex.Matches(Engine.Describe(), root + @"\(Clone\) \(([-\d.]+), ([-\d.]+)\)\s+(\w+) "))
		{
			var point = new Vector3(F(m.Groups[1].Value), F(m.Groups[2].Value), 0);
			Collider2D top = Physics2D.Raycast(point, Vector2.zero).collider;
			var seq = top == null ? null : top.GetComponentInParent<ObjectSequence>();
			if (frame(m.Groups[3].Value) && seq != null && seq.CurrentChild.name == m.Groups[3].Value)
				return point;
		}
		return null;
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static Vector3 Wait(string root, System.Func<string, bool> frame)
	{
		Vector3? point;
		while ((point = Find(root, frame)) == null && Time.time < 60)
			Engine.Step();
		return point.Value;
	}

	[Fact]
	public void PhotographingEnoughTargetsThatAreNotBirdsWins()
	{
		int shots = 0;
		while (Engine.ExitCode == null && Time.time < 60)
		{
			Vector3? target = shots < game.ToPhotographed ? Find("flying", name => !name.Contains("bird")) : null;
			if (target == null)
				Engine.Step();
			else
			{
				Engine.Click(target.Value);
				shots++;
			}
		}

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(game.ToPhotographed, game.PhotographedBirds);
		Assert.Equal(3, LivesLeft());
		Assert.Equal(1, game.Barr.transform.localScale.x, 3);
	}

	[Fact]
	public void EachBirdClickedCostsALifeAndTheThirdLoses()
	{
		for (int lost = 1; lost <= 3; lost++)
		{
			Assert.Null(Engine.ExitCode);
			Engine.Click(Wait("flying", name => name.Contains("bird")));
			Assert.Equal(3 - lost, LivesLeft());
		}

		Assert.Equal(0, Engine.ExitCode);
		Assert.Equal(0, game.PhotographedBirds);
	}

	[Fact]
	public void ACloudClickedPlaysTheBadSoundOnceAndCostsNothing()
	{
		Vector3 point = Wait("cloud", name => true);
		Transform cloud = Physics2D.Raycast(point, Vector2.zero).transform;
		Engine.Click(point);
		Assert.True(game.sManager.IsPlaying(game.BadFXClip));
		Engine.Run(0.5f);
		// Clicked again where nothing else lies over it.
		while (Physics2D.Raycast(cloud.position, Vector2.zero) && Time.time < 60)
			Engine.Step();
		Engine.Click(cloud.position);

		Assert.False(game.sManager.IsPlaying(game.BadFXClip));
		Assert.Equal(3, LivesLeft());
		Assert.Equal(0, game.PhotographedBirds);
	}
}
