using DG.Tweening;
using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Worm: the head at x -4 follows the mouse up and down while the level scrolls left past it
	/// at 2 units a second; each column holds a number to eat and an obstacle to dodge, 4 units
	/// apart in y. The level's end, after 15 s, wins.
	/// </summary>
	public static WormController Worm()
	{
		MainCamera();
		var head = Sprite("worm", null, -4, 0);
		var trigger = head.AddComponent<CircleCollider2D>();
		trigger.isTrigger = true;
		head.AddComponent<Rigidbody2D>().gravityScale = 0;
		var game = head.AddComponent<WormController>();
		game.goodFxSound = Clip("good");
		game.badFxSound = Clip("bad");
		game.poofEffectPrefab = Effect("poof");
		game.circlePrefab = Sprite("circle", Prefabs);
		game.circlePrefab.AddComponent<TailController>();

		// The counter shows 0 until the first number: units alone, tens hidden.
		var counter = Obj("counter", null, 0, 4.5f).transform;
		game.numbers = new[] { Digit("ones", counter, -0.05f), Digit("tens", counter, -0.095f) };
		game.numbers[1].gameObject.SetActive(false);

		var level = Obj<DOTweenAnimation>("level");
		level.endValue = new Vector3(-30, 0, 0);
		level.duration = 15;
		level.onComplete.AddListener(game.EndGame);
		game.bgAnimation = level;

		float[] numberY = { 2, -2, 1 };
		int[] obstacles = { 3, 5, 12 };
		for (int i = 0; i < 3; i++)
		{
			float x = 4 + 6 * i;
			var pickup = Digit("number" + (i + 1), level.transform, x, numberY[i]);
			Box(pickup.gameObject).tag = "number";
			pickup.gameObject.AddComponent<WormNumberController>().thisObjectSequence = pickup;

			var obstacle = Box(Obj<WormObstacleController>("obstacle" + (i + 1), level.transform, x, numberY[i] > 0 ? numberY[i] - 4 : numberY[i] + 4));
			obstacle.tag = "obstacle";
			obstacle.number = obstacles[i];
			obstacle.numberObjectSequences = new[] { Digit("ones", obstacle.transform, 0.15f), Digit("tens", obstacle.transform, -0.15f) };
		}
		return game;
	}
}
