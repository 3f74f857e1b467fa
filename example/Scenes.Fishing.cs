using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Fishing: eight fish with their numbers; the pelican asks a two-digit number and the child
	/// picks the tens fish and the units fish that make it; caught fish jump to the pelican.
	/// </summary>
	public static FishingGameScript Fishing()
	{
		MainCamera();
		var game = Obj<FishingGameScript>("Fishing");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.ClickFX = Clip("click");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");

		string[] frames = { "tens", "tens_caught", "units", "units_caught" };
		game.FishSequence = new ObjectSequence[8];
		game.FishNumbers = new ObjectSequenceNumberDisplay[8];
		for (int i = 0; i < 8; i++)
		{
			float x = -7 + i * 2;
			game.FishSequence[i] = Seq("fish_" + i, 4, null, x, -2, f => "fish_" + i + "_" + frames[f]);
			foreach (GameObject frame in game.FishSequence[i].children)
				Box(frame, 1.5f, 1);
			game.FishNumbers[i] = Digits("fish_" + i + "_number", 2, null, x, -3.2f);
		}

		game.PelicanNumber = Digits("pelican_number", 2, null, 5, 3.5f);
		game.PelicanHead = Seq("pelican_head", 3, null, 6, 2);
		game.JumpPosition = Obj("jump_point", null, 6, 1).transform;
		game.OverTarget = Seq("highlight", 2, Prefabs);
		// The scene fades in from white.
		game.WhiteBG = Sprite("white_screen");
		game.ToAsk = 3;
		game.jPower = 2;
		game.jDuration = 1;
		return game;
	}
}
