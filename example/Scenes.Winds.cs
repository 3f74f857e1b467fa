using DG.Tweening;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Winds: the map fills the screen left of x 6.5; the three winds and the check button wait in
	/// the panel on the right. Each map's points frame holds three points; a wind within 1 of one
	/// counts as on it.
	/// </summary>
	public static WindController Winds()
	{
		MainCamera();
		var game = Obj<WindController>("WindController");
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.StarsFX = Effect("stars");
		game.Border = Sprite("border", Prefabs);
		game.MapSequence = Seq("map", 4, null, -1, 0);
		game.PointsSequence = Seq("points", 4);
		float[,] points =
		{
			{ -5, 2, 0, -1, 4, 2 },
			{ -4, -2, 1, 2, 5, -3 },
			{ -6, 0, -1, 3, 3, -2 },
			{ -3, 3, 2, 0, 5, 3 }
		};
		for (int map = 0; map < 4; map++)
			for (int i = 0; i < 3; i++)
				Obj("point", game.PointsSequence.transform.GetChild(map), points[map, 2 * i], points[map, 2 * i + 1]);
		game.distance = 1;

		game.Winds = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			var wind = Box(Sprite("wind" + (i + 1), null, 8, 2.5f - 2 * i));
			wind.AddComponent<WindsPercentageCalculator>();
			Sprite("cloud", wind.transform);
			// Blows back and forth once the check starts it; paused between rounds.
			var gust = Obj<DOTweenAnimation>("gust", wind.transform);
			gust.gameObject.AddComponent<SpriteRenderer>();
			gust.endValue = new Vector3(0.3f, 0, 0);
			gust.duration = 0.5f;
			gust.loops = -1;
			gust.loopType = LoopType.Yoyo;
			gust.autoPlay = false;
			game.Winds[i] = wind;
		}
		game.CheckButton = Box(Sprite("check", null, 8, -3.5f));

		game.WindEffect = Sprite("windEffect");
		game.WindEffect.SetActive(false);
		// The black screen covers the map until the round starts; it has no collider, so clicks
		// go through it.
		var black = Sprite("black").GetComponent<SpriteRenderer>();
		black.color = Color.black;
		black.transform.localScale = new Vector3(20, 12, 1);
		game.BlackGB = black.gameObject;
		game.barr = Bar("bar", 0, 4.5f);
		game.ToAsk = 3;
		return game;
	}
}
