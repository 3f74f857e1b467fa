using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Cave: pairs of rocks, laid out by the script in its area above the screen, each hiding a
	/// symbol.
	/// </summary>
	public static MatchSymbolsInCave Cave()
	{
		MainCamera();
		var game = Obj<MatchSymbolsInCave>("Cave");
		// Eight pairs fit the area with room to spare and clear in a short play; every symbol
		// shows on one pair only.
		game.rocksToInstantiate = 8;
		game.goodFX = Clip("good");
		game.clickFX = Clip("click");
		game.badFX = Clip("bad");
		game.lifeHUD = Lives();

		// Two rock looks, each a frame the player clicks.
		ObjectSequence rock = Seq("rock", 2, Prefabs);
		foreach (GameObject look in rock.children)
			Box(look, 1.2f, 1.2f);
		game.rockPrefab = rock.gameObject;

		ObjectSequence symbols = Seq("symbols", 16, Prefabs, frameName: i => "symbol_" + i);
		symbols.gameObject.AddComponent<SymbolController>();
		game.symbolPrefab = symbols.gameObject;

		game.matchEffectPrefab = Effect("match");
		game.goodEffectPrefab = Effect("good");
		return game;
	}
}
