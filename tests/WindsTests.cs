/*
 * Places the three winds by clicking a wind and then a spot, with 0.6 s to settle. Round places
 * all three, presses Check and waits out the 9 s round. Bar reads the x scale of the bar, and
 * Points gives the positions of the current map's points.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WindsTests
{
	readonly WindController game;

	// Clear of every point on every map, inside the map.
	static readonly Vector3[] away = { new Vector3(-7, -4, 0), new Vector3(-7, 4, 0), new Vector3(6, -4, 0) };

	public WindsTests()
	{
		Engine.Reset();
		game = Scenes.Winds();
		Engine.Run(0.6f);
	}

	/// <summary>
	/// GetComponentsInChildren includes the map's own Transform, so Skip(1) drops it.
	/// </summary>
	Vector3[] Points() => game.PointsSequence.CurrentChild.GetComponentsInChildren<Transform>().Skip(1).Select(p => p.position).ToArray();

	void Place(int wind, Vector3 at)
	{
		Engine.Click(game.Winds[wind].transform.position);
		Engine.Click(at);
		Engine.Run(0.6f);
	}

	/// <summary>
	/// Places the winds, one a spot, then checks and waits out the round.
	/// </summary>
	void Round(params Vector3[] spots)
	{
		for (int i = 0; i < 3; i++)
			Place(i, spots[i]);
		Engine.Click(game.CheckButton.transform.position);
		Engine.Run(9);
	}

	float Bar() => game.barr.localScale.x;

	[Fact]
	public void TwoRoundsWithEveryWindAwayFromThePointsFillTheBarAndWin()
	{
		Round(away);
		// A round with every wind away from the points fills half the bar, and the winds go back
		// to the panel.
		Assert.Equal(0.5f, Bar());
		Assert.Null(Engine.ExitCode);
		Assert.Equal(new Vector3(8, 2.5f, 0), game.Winds[0].transform.position);

		Round(away);
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(1f, Bar());
	}

	[Fact]
	public void AWindOnAPointAddsNothingAndRoundsWithoutAFullBarLose()
	{
		// One wind on point 1 and two away leave the bar at 0.4, not the 0.5 a fully clear round
		// gives.
		Round(Points()[1], away[1], away[2]);
		Assert.Equal(0.4f, Bar(), 3);

		// With every wind on a point the round adds nothing, and the third round without a full
		// bar loses.
		Round(Points());
		Assert.Equal(0.4f, Bar(), 3);
		Assert.Null(Engine.ExitCode);

		Round(Points());
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void TheCheckWaitsForAllThreeWindsAndThePanelTakesNone()
	{
		Place(0, away[0]);
		Place(1, away[1]);
		// A spot on the panel is refused: the wind stays at its panel place, so only two winds are
		// out and Check does nothing.
		Place(2, new Vector3(7, -0.5f, 0));
		Assert.Equal(new Vector3(8, -1.5f, 0), game.Winds[2].transform.position);

		Engine.Click(game.CheckButton.transform.position);
		Engine.Run(9);
		Assert.False(game.WindEffect.activeSelf);
		Assert.Equal(0, game.Asked);
		Assert.Equal(0f, Bar());
	}
}
