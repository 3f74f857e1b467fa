using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Globe: three planets, globe_0 the player's and the others the computer's, one point each,
	/// as every later round starts.
	/// </summary>
	public static GlobeGame Globe()
	{
		MainCamera();
		var game = Obj<GlobeGame>("GlobeGame");
		game.goodFX = Clip("good");
		game.clickFX = Clip("click");
		// The win effect outlasts a computer move still in flight (2 s), which isEnd then stops
		// from landing on the next round's board.
		game.goodEffectPrefab = Effect("win", 3);
		game.greenSmokeEffectPrefab = Effect("green_smoke");
		game.redSmokeEffectPrefab = Effect("red_smoke");
		game.redEffectObjectPrefab = Sprite("red", Prefabs);
		game.greenEffectObjectPrefab = Sprite("green", Prefabs);
		// Nothing in the code lets the first click through.
		game.canClick = true;

		var places = new[] { new Vector2(-5, -1), new Vector2(0, 2), new Vector2(5, -1) };
		game.globeControllers = new GlobeController[places.Length];
		for (int i = 0; i < places.Length; i++)
		{
			var planet = Obj<GlobeController>("globe_" + i, null, places[i].x, places[i].y);
			planet.mainScript = game;
			planet.redEffectObjectPrefab = game.redEffectObjectPrefab;
			planet.greenEffectObjectPrefab = game.greenEffectObjectPrefab;
			planet.isPlayersGlobe = i == 0;
			planet.globeNumber = 1;

			// Frame 0 the player's look, 1 the computer's; each frame shows its own digits.
			planet.globe = Seq("globe", 2, planet.transform, frameName: f => f == 0 ? "player" : "computer");
			planet.numbers = new MultiDimensionalSpriteArray[2];
			for (int f = 0; f < 2; f++)
			{
				planet.numbers[f] = new MultiDimensionalSpriteArray(3);
				string[] ranks = { "units", "tens", "hundreds" };
				for (int d = 0; d < 3; d++)
					planet.numbers[f][d] = Digit(ranks[d], planet.globe.children[f].transform, 0.3f * (1 - d));
			}
			planet.globe.setCurrentChildIndex(i == 0 ? 0 : 1);

			// Two halves to click, each lit (with its glow child) while it sends.
			planet.partsToClick = new GameObject[2];
			for (int p = 0; p < 2; p++)
			{
				GameObject part = Box(Sprite("part_" + p, planet.transform, p - 0.5f, 0), 1, 2);
				part.GetComponent<SpriteRenderer>().enabled = false;
				Sprite("glow", part.transform).GetComponent<SpriteRenderer>().enabled = false;
				planet.partsToClick[p] = part;
			}

			planet.selectCollider = Obj("select", planet.transform);
			planet.selectCollider.AddComponent<CircleCollider2D>().radius = 1.2f;
			planet.selectCollider.SetActive(false);
			game.globeControllers[i] = planet;
		}
		return game;
	}
}
