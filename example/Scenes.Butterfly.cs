using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The cat stands on the ground at y -2 and hides in the bush; butterflies fly at y 0 between
	/// the spawn points, near enough above the ground to be caught within the range of 3.
	/// </summary>
	public static ButterflyTycoon Butterfly()
	{
		MainCamera();
		var game = Obj<ButterflyTycoon>("ButterflyTycoon");
		game.badFx = Clip("bad");
		game.goodFX = Clip("good");
		game.lifeHUD = Lives();
		game.goodEffectPrefab = Effect("goodEffect");
		game.proggressBarButterfly = Bar("progressBar", -5.828f, 4.5f, 1);
		game.spawnPoints = new[] { Obj("spawnLeft", null, -16, 0).transform, Obj("spawnRight", null, 19, 0).transform };

		var cat = Sprite("cat", null, 0, -2);
		cat.tag = "cat";
		var catBox = cat.AddComponent<BoxCollider2D>();
		catBox.size = new Vector2(1.5f, 3);
		catBox.offset = new Vector2(0, 1.5f);
		catBox.isTrigger = true;
		cat.AddComponent<Rigidbody2D>().gravityScale = 0;
		game.playerTransform = cat.transform;
		game.playerAnimator = cat.AddComponent<Animator>();
		game.playerRenderer = cat.GetComponent<SpriteRenderer>();

		// Made after the cat, so a click on the bush hits the bush even with the cat in front.
		var bush = Box(Sprite("bush", null, -4, -3), 3, 2);
		bush.tag = "hidingPlace";
		game.bushTransform = bush.transform;

		game.enemyTransforms = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			var enemy = Sprite("enemy" + (i + 1), null, game.spawnPoints[i].position.x, -2);
			enemy.tag = "enemy";
			enemy.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			game.enemyTransforms[i] = enemy.transform;
		}

		var butterfly = Box(Sprite("butterfly", Prefabs), 1, 1);
		butterfly.tag = "fluture";
		butterfly.AddComponent<Animator>();
		var flight = butterfly.AddComponent<ButterflyController>();
		// Wider than the reach of a catch, so the cat always scares a butterfly before it can
		// catch it; behind it, so a click on the butterfly hits the butterfly.
		var range = Obj<ButterflyRangeCheck>("rangeCheck", butterfly.transform);
		range.transform.localPosition = new Vector3(0, 0, 1);
		var rangeBox = range.gameObject.AddComponent<BoxCollider2D>();
		rangeBox.size = new Vector2(6, 4);
		rangeBox.isTrigger = true;
		range.butterflyController = flight;
		game.butterflyPrefab = butterfly;
		return game;
	}
}
