using System.Collections.Generic;
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Cutting trees: two level prefabs, each a road graph the woodcutter walks on toward the trees,
	/// the lives and the reload button.
	/// </summary>
	public static CuttingTreesLevelManager CuttingTrees()
	{
		MainCamera();
		var manager = Obj<CuttingTreesLevelManager>("LevelManager");
		manager.BadFx = Clip("bad");
		manager.GoodFX = Clip("good");
		manager.clickFX = Clip("click");
		manager.lifeHUD = Lives();
		manager.reloadBtn = Box(Sprite("reload", null, 6, -4));
		ParticleSystemCleaner effect = Effect("goodEffect");
		// Level 1: a fork with a tree on each branch. Level 2: a ring of two ways up to one tree.
		manager.levels = new[]
		{
			TreesLevel("level1", effect, new[] { (0f, -2f), (0f, 0f), (-2f, 2f), (2f, 2f) },
				new[] { (0, 1), (1, 2), (1, 3) }, 0, 2, 3),
			TreesLevel("level2", effect, new[] { (0f, -3f), (-2f, -1f), (2f, -1f), (-2f, 1f), (2f, 1f), (0f, 3f) },
				new[] { (0, 1), (0, 2), (1, 3), (2, 4), (3, 5), (4, 5) }, 0, 5)
		};
		return manager;
	}

	/// <summary>
	/// A level prefab: road points at the given places (those with trees named tree_N, the others
	/// point_N), roads named road_P_Q midway between the points they join, linked both ways, and
	/// the woodcutter on the start point.
	/// </summary>
	static CuttingTrees TreesLevel(string name, ParticleSystemCleaner effect, (float x, float y)[] at, (int p, int q)[] roads, int start, params int[] trees)
	{
		var level = Obj<CuttingTrees>(name, Prefabs);
		level.goodEffectPrefab = effect;
		level.roadpoints = new RoadPointController[at.Length];
		for (int i = 0; i < at.Length; i++)
		{
			level.roadpoints[i] = Obj<RoadPointController>((trees.Contains(i) ? "tree_" : "point_") + i, level.transform, at[i].x, at[i].y);
			level.roadpoints[i].connectedPoints = new List<RoadPointController>();
		}
		level.roads = new GameObject[roads.Length];
		for (int i = 0; i < roads.Length; i++)
		{
			RoadPointController p = level.roadpoints[roads[i].p], q = level.roadpoints[roads[i].q];
			Vector3 middle = (p.transform.position + q.transform.position) / 2;
			var road = Obj<RoadController>("road_" + roads[i].p + "_" + roads[i].q, level.transform, middle.x, middle.y);
			road.pointsToConnect = new[] { p, q };
			p.connectedPoints.Add(q);
			q.connectedPoints.Add(p);
			level.roads[i] = Box(road.gameObject, 0.5f, 0.5f);
		}
		GameObject woodcutter = Sprite("woodcutter", level.transform, at[start].x, at[start].y);
		level.lumberjackTransform = woodcutter.transform;
		level.lumberjackRenderer = woodcutter.GetComponent<SpriteRenderer>();
		level.lumberjackCurrentPoint = level.roadpoints[start];
		level.trees = trees.Select(i => level.roadpoints[i]).ToArray();
		return level;
	}
}
