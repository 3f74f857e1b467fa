using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Birds: targets fly across and rise up the screen, clouds drift by, and the camera frame
	/// follows the mouse. Photograph what is not a bird.
	/// </summary>
	public static MainScript Birds()
	{
		MainCamera();
		var script = Obj<MainScript>("SCRIPT");
		script.GoodFX = Clip("good");
		script.BadFX = Clip("bad");
		script.CameraFX = Clip("camera");
		script.lifeHud = Lives();
		script.Barr = Bar("bar").gameObject;
		// The bar grows by a fifth a photo, full at the fifth.
		script.ToPhotographed = 5;
		script.increaseIndex = 0.2f;
		script.scaleIndex = 0.2f;
		script.canClick = true;

		// Two birds and three other targets; BirdsSpawner deals frames 0 to 4.
		string[] targets = { "bird_0", "bird_1", "plane", "balloon", "kite" };
		ObjectSequence flying = Seq("flying", 5, Prefabs, frameName: i => targets[i]);
		Box(flying.gameObject, 1.2f, 1);
		flying.gameObject.AddComponent<BirdsDestroyer>();

		// Flying across: in from the left or right edge (x -11.5 or 11.5) at a random height.
		var across = script.gameObject.AddComponent<BirdsSpawner>();
		across.Birds = flying;
		across.FlyOn_X = true;
		across.minX = -11.5f;
		across.maxX = 11.5f;
		across.minY = -2;
		across.maxY = 4;
		across.delay = 2;

		// Rising from below the screen at a random x.
		var rising = script.gameObject.AddComponent<BirdsSpawner>();
		rising.Birds = flying;
		rising.minX = -8;
		rising.maxX = 8;
		rising.minY = -6;
		rising.maxY = -6;
		rising.delay = 3;

		// Clouds that drift in from the left and get in the way.
		ObjectSequence cloud = Seq("cloud", 3, Prefabs);
		foreach (GameObject frame in cloud.children)
			frame.AddComponent<PolygonCollider2D>();
		cloud.transform.localScale = new Vector3(2, 1, 1);
		cloud.gameObject.AddComponent<ObstacleController>();
		var clouds = script.gameObject.AddComponent<ObstacleSpawner>();
		clouds.Obstacle = cloud;
		clouds.minX = -14;
		clouds.minY = -1;
		clouds.maxY = 4;
		clouds.delay = 4;

		Sprite("aparat_cadru").AddComponent<CamController>().canFollow = true;
		return script;
	}
}
