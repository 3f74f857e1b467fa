using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Math equation: trees for each term of a sum and ten answer buttons that slide in from below;
	/// the equation's frame 0 lays out sums of two, frame 1 sums of three.
	/// </summary>
	public static MathEquationGame MathEquation()
	{
		MainCamera();
		var game = Obj<MathEquationGame>("MathEquation");
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");

		game.MyEquation = Obj<ObjectSequence>("equation", null, 0, -3);
		game.EquationSequence = Terms("sum2", 3, Sprite("equation_two", game.MyEquation.transform).transform);
		game.MultipleEquationSequence = Terms("sum3", 4, Sprite("equation_three", game.MyEquation.transform).transform);
		game.MyEquation.setCurrentChildIndex(0);

		game.LeftTreesSequence = Seq("left_trees", 9, null, -3, 1.5f);
		game.CenterTreesSequence = Seq("center_trees", 9, null, 0, 1.5f);
		game.CenterTreesSequence.gameObject.SetActive(false);
		game.RightTreesSequence = Seq("right_trees", 9, null, 3, 1.5f);

		game.Numbers = new GameObject[10];
		for (int i = 0; i < 10; i++)
			game.Numbers[i] = Box(Digits("answer_" + i, 1, null, i - 4.5f, -6).gameObject, 0.9f, 0.9f);
		game.ToAsk = 6;
		return game;
	}
}
