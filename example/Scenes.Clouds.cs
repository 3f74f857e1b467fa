using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Clouds cross the lane at y 2.5 to 3.5 and strike from the spots in it; the bolts fly to
	/// (0, -5), by the pelican, through the shield the mouse moves. The spots and the shield carry
	/// the bodies, so a bolt meets the shield but no cloud.
	/// </summary>
	public static CloudController Clouds()
	{
		MainCamera();
		var game = Obj<CloudController>("SCRIPT");
		game.lifeHud = Lives();
		game.ThunderFX = new[] { Clip("thunder_0"), Clip("thunder_1"), Clip("thunder_2") };
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.minY = 2.5f;
		game.maxY = 3.5f;
		game.waitTime = 3;
		Seq("Pelican", 2, null, 0, -5, i => i == 0 ? "head" : "headHit");

		for (int i = 0; i < 3; i++)
		{
			var spot = Box(Obj("spot" + i, null, 6 * (i - 1), 3), 0.5f, 0.5f);
			spot.AddComponent<Rigidbody2D>().gravityScale = 0;
		}

		var shield = Obj<ShieldController>("shield", null, 0, -3.5f);
		var shieldBox = shield.gameObject.AddComponent<BoxCollider2D>();
		shieldBox.size = new Vector2(3, 0.5f);
		shieldBox.isTrigger = true;
		shield.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		shield.gameObject.AddComponent<SpriteRenderer>();
		shield.gameObject.AddComponent<CamController>().canFollow = true;
		shield.Barr = Bar("bar");
		shield.IncreaseIndex = 0.25f;

		var bolt = Box(Sprite("bolt", Prefabs), 0.5f, 1.5f);
		bolt.tag = "thunder";
		var cloud = Sprite("cloud", Prefabs);
		var cloudBox = cloud.AddComponent<BoxCollider2D>();
		cloudBox.size = new Vector2(3, 1.5f);
		cloudBox.isTrigger = true;
		var strike = cloud.AddComponent<CloudCollision>();
		strike.ThunderEffect = bolt;
		strike.CloudThunder = Effect("Toon Bzz 01 PS");
		strike.volumeIndex = 1;
		game.Cloud = cloud;
		return game;
	}
}
