/*
 * Plays the woodcutter puzzle by clicking road pieces by name, which removes them. The constructor
 * builds the scene and steps once. Tests follow the woodcutter's position and which level clone
 * exists, and use lives and the exit code to tell losing from winning.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CuttingTreesTests
{
	readonly CuttingTreesLevelManager manager;

	public CuttingTreesTests()
	{
		Engine.Reset();
		manager = Scenes.CuttingTrees();
		Engine.Step();
	}

	/// <summary>
	/// Looks the object up by name on every call, because rebuilding a level makes new objects.
	/// </summary>
	static void Click(string name) => Engine.Click(GameObject.Find(name).transform.position);

	static Vector3 Woodcutter => GameObject.Find("woodcutter").transform.position;

	int LivesLeft => manager.lifeHUD.lifes.Count(life => life.activeSelf);

	[Fact]
	public void CuttingTheWoodcutterOffEveryTreePassesEachLevelAndWins()
	{
		// Tree 2 is cut off, tree 3 is still in reach: he steps toward it.
		Click("road_1_2");
		// Clicked while he walks, so it is ignored.
		Click("road_1_3");
		Engine.Run(1.2f);
		// He starts at (0, -2). road_1_3 is still there, which shows the click made during the
		// walk did nothing.
		Assert.Equal(new Vector3(0, 0, 0), Woodcutter);
		Assert.NotNull(GameObject.Find("road_1_3"));

		// With this road gone no tree is in reach, and within a second level 2 replaces level 1.
		Click("road_1_3");
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("level2(Clone)"));
		Assert.Null(GameObject.Find("level1(Clone)"));

		Click("road_0_1");
		Engine.Run(1.2f);
		Assert.Equal(new Vector3(2, -1, 0), Woodcutter);
		Click("road_2_4");
		Engine.Run(2);

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(3, LivesLeft);
	}

	[Fact]
	public void ReachingATreeCostsALifeAndRebuildsTheLevelTheThirdLoses()
	{
		// Each pass loses one life and rebuilds the level, so he is back at the start and both cut
		// roads return.
		for (int lost = 1; lost <= 3; lost++)
		{
			Assert.Null(Engine.ExitCode);
			Click("road_1_2");
			Engine.Run(1.2f);
			// Cut behind him: the way to tree 3 stays open.
			Click("road_0_1");
			Engine.Run(1.2f);

			Assert.Equal(3 - lost, LivesLeft);
			Assert.Equal(new Vector3(0, -2, 0), Woodcutter);
			Assert.NotNull(GameObject.Find("road_1_2"));
			Assert.NotNull(GameObject.Find("road_0_1"));
		}
		Assert.Equal(0, Engine.ExitCode);
	}

	[Fact]
	public void TheReloadButtonRebuildsTheLevel()
	{
		Click("road_1_2");
		Engine.Run(1.2f);
		// Reload rebuilds the level mid-walk without costing a life.
		Click("reload");

		Assert.Equal(new Vector3(0, -2, 0), Woodcutter);
		Assert.NotNull(GameObject.Find("road_1_2"));
		Assert.Equal(3, LivesLeft);
		Click("road_0_1");
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("level2(Clone)"));
	}
}
