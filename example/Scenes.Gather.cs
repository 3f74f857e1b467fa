using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Gather: the goat's lines plus the kid's, first term + second term = result, the sum typed on
	/// a key pad that slides in from below.
	/// </summary>
	public static GatherEquationScript Gather()
	{
		MainCamera();
		var game = Obj<GatherEquationScript>("GatherEquation");
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");
		game.Cadru = Sprite("frame", Prefabs);

		game.MyEquation = Obj("equation", null, 0, 1.5f).transform;
		game.Numbers = new[]
		{
			Digits("first", 2, game.MyEquation, -2),
			Digits("second", 2, game.MyEquation, 0),
			Digits("result", 2, game.MyEquation, 2)
		};
		Sprite("plus", game.MyEquation, -1);
		Sprite("equals", game.MyEquation, 1);
		// A one-digit number's units digit moves left by half the digits' spacing, to the middle.
		game.moveIndex = 0.15f;

		// The goat and the kid walk in with their parents; their lines walk beside them.
		Transform goatGroup = Obj("goat_group", null, -13, -1).transform;
		game.Goat = Sprite("goat", goatGroup);
		game.GoatLinesSequence = Seq("goat_lines", 15, goatGroup, 0, 1.5f);
		Transform kidGroup = Obj("kid_group", null, 12, -1).transform;
		game.kid = Sprite("kid", kidGroup);
		game.KidLinesSequence = Seq("kid_lines", 5, kidGroup, 0, 1.5f);

		game.NumPad = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			game.NumPad[i] = Box(Sprite("key_" + i, null, i - 4.5f, -7), 0.9f, 0.9f);
			Digit("key_" + i + "_digit", game.NumPad[i].transform);
		}
		game.ReloadButton = Box(Sprite("reload", null, 6, -3));
		game.ToAsk = 5;
		return game;
	}
}
