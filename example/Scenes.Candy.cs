using SelbeRio.GameUtil;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Candy: a 6x6 grid of cells one unit apart (row 0 on top), four candy types with a bar each,
	/// the clock arrow and the tree (0 well, 1 fading, 2 lost, 3 won).
	/// </summary>
	public static CandyCrushMainScript Candy()
	{
		const int size = 6, types = 4;
		MainCamera();
		Obj<CandyCrushConfig>("CandyCrushConfig").startFilled = true;

		var main = Obj<CandyCrushMainScript>("CandyCrush");
		main.goodFX = Clip("good");
		main.endFX = Clip("end");
		main.badFX = Clip("bad");
		main.clickFX = Clip("click");
		main.goodEffectPrefab = Effect("goodEffect");
		main.clockArrowTransform = Sprite("clock_arrow", null, -6, 3).transform;
		main.tree = Seq("tree", 4, null, -6, -1);
		main.progressBars = new Transform[types];
		for (int i = 0; i < types; i++)
			main.progressBars[i] = Bar("bar_" + i, 6, 2 - i, 1);

		var grid = Obj<CandyCrushGrid>("grid");
		grid.cols = size;
		for (int r = 0; r < size; r++)
		{
			for (int c = 0; c < size; c++)
			{
				var cell = Box(Obj<CandyCrushCell>("cell_" + r + "_" + c, grid.transform, c - 2.5f, 2.5f - r));
				cell.position = new GridPoint(r, c);
			}
		}

		GameObject explosion = Effect("explosion").gameObject;
		var candies = new CandyCrushElement[types];
		for (int i = 0; i < types; i++)
		{
			candies[i] = Sprite("candy_" + i, Prefabs).AddComponent<CandyCrushElement>();
			candies[i].type = i;
			candies[i].matchable = candies[i].movable = true;
			candies[i].sRenderer = candies[i].GetComponent<SpriteRenderer>();
			candies[i].explodeEffectPrefab = explosion;
		}
		// Made inactive so its prefabs are in place before its Awake builds the randomizer.
		var generatorObject = Obj("candyGenerator");
		generatorObject.SetActive(false);
		var generator = generatorObject.AddComponent<DefaultCandyGenerator>();
		generator.candiePrefabs = candies;
		generatorObject.SetActive(true);

		var game = Obj<CandyCrushGame>("game");
		game.mainScript = main;
		game.grid = grid;
		game.candyGenerator = generator;
		main.candyCrushGame = game;
		return main;
	}
}
