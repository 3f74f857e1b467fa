using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Count the clouds: A + B = R with the A and B clouds, then A - B = R with the B clouds taken
	/// away marked on the A clouds; the digits typed into slots from buttons 0-9.
	/// </summary>
	public static CountClouds CountClouds()
	{
		MainCamera();
		var game = Obj<CountClouds>("CountClouds");
		game.goodFX = Clip("good");
		game.clickFX = Clip("click");
		game.badFX = Clip("bad");
		game.lifeHUD = Lives();
		game.goodEffectPrefab = Effect("good_effect");

		game.aClouds = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			game.aClouds[i] = Sprite("cloud_a_" + i, null, -8 + i % 10 * 0.8f, 3 - i / 10);
			Sprite("taken_away", game.aClouds[i].transform).SetActive(false);
			game.aClouds[i].SetActive(false);
		}
		game.bClouds = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			game.bClouds[i] = Sprite("cloud_b_" + i, null, 2 + i * 0.8f, 3);
			game.bClouds[i].SetActive(false);
		}

		game.questions = new GameObject[2];
		game.questionANumbers = new MultiDimensionalSpriteArray[2];
		game.questionBNumbers = new ObjectSequence[2];
		for (int q = 0; q < 2; q++)
		{
			game.questions[q] = Obj("question_" + q, null, 0, 1);
			game.questionANumbers[q] = new MultiDimensionalSpriteArray(2);
			for (int d = 0; d < 2; d++)
				game.questionANumbers[q][d] = Digit("question_" + q + "_a_" + d, game.questions[q].transform, -1.3f - 0.3f * d);
			game.questionBNumbers[q] = Digit("question_" + q + "_b", game.questions[q].transform, 1);
		}
		game.questions[1].SetActive(false);

		game.numbersToClick = new GameObject[10];
		for (int i = 0; i < 10; i++)
			game.numbersToClick[i] = Box(Sprite("button_" + i, null, i - 4.5f, -4), 0.9f, 0.9f);

		// A slot is a clickable sprite whose first child is its digit; units first in each array.
		game.aNumbers = new[] { DigitSlot("a_number_0", -4), DigitSlot("a_number_1", -5) };
		game.bNumber = DigitSlot("b_number_0", -2);
		game.resultNumbers = new[] { DigitSlot("result_number_0", 4), DigitSlot("result_number_1", 3) };
		game.mathSigns = new[] { Sprite("plus", null, -3, -1.5f), Sprite("minus", null, -3, -1.5f) };
		game.mathSigns[1].SetActive(false);
		Sprite("equals", null, 1, -1.5f);
		game.okButton = Box(Sprite("ok", null, 6, -1.5f));
		game.eraserButton = Box(Sprite("eraser", null, 6, -3));
		game.aAndBCaptions = new[] { Sprite("caption_a", null, -4.5f, -0.5f), Sprite("caption_b", null, -2, -0.5f) };

		game.blackScreen = Sprite("black_screen", null, 0, 0);
		game.blackScreen.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		return game;
	}

	static ObjectSequence DigitSlot(string name, float x) =>
		Digit(name, Box(Sprite(name.Replace("_number", "_slot"), null, x, -1.5f), 0.9f, 0.9f).transform);
}
