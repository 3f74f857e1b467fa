using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Math trees: shovels show the difference (a marker on each one taken away), three answer trees
	/// to pick from; the equation's frame 0 holds differences of two, frame 1 of three.
	/// </summary>
	public static MathTreesCalculation MathTrees()
	{
		MainCamera();
		var game = Obj<MathTreesCalculation>("MathTrees");
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");

		game.Equation = Obj<ObjectSequence>("equation", null, 0, 2.5f);
		game.SimpleCalculation = Terms("difference2", 3, Sprite("equation_two", game.Equation.transform).transform, 2);
		game.MultipleCalculation = Terms("difference3", 4, Sprite("equation_three", game.Equation.transform).transform, 2);
		game.Equation.setCurrentChildIndex(0);

		game.Shovels = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			game.Shovels[i] = Sprite("shovel_" + i, null, i - 4.5f, 0.5f);
			Sprite("shovel_" + i + "_taken", game.Shovels[i].transform);
			Sprite("shovel_" + i + "_taken_too", game.Shovels[i].transform);
		}

		game.ResultNumberSequence = new ObjectSequenceNumberDisplay[3];
		for (int i = 0; i < 3; i++)
		{
			game.ResultNumberSequence[i] = Digits("answer_" + i, 1, Sprite("tree_" + i, null, 3 * i - 3, -3).transform);
			game.ResultNumberSequence[i].gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
		}
		game.Pos = Obj("pos", null, 0, 4).transform;
		return game;
	}
}
