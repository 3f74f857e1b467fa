using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Count to 30: thirty pads in a grid, the asked number and its spoken clip, a needle that
	/// turns once per number, the pelican's head.
	/// </summary>
	public static Count30GameScritp Count30()
	{
		MainCamera();
		var game = Obj<Count30GameScritp>("Count30");
		game.Clips = new AudioClip[30];
		for (int i = 0; i < 30; i++)
			game.Clips[i] = Clip((i + 1).ToString());
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");

		// The pads start at scale 0 and grow in when a round is dealt.
		game.Numbers = new ObjectSequenceNumberDisplay[30];
		for (int i = 0; i < 30; i++)
		{
			game.Numbers[i] = Box(Digits("pad_" + i, 2, null, (i % 6 - 2.5f) * 1.2f, 2 - i / 6 * 1.2f));
			game.Numbers[i].transform.localScale = Vector3.zero;
		}
		game.sNumber = Digits("asked", 2, null, 0, 4);
		game.RelistenButton = Box(Sprite("relisten", null, 2, 4));
		game.Needle = Sprite("needle", null, 6, 3).transform;
		game.PelicanHead = Seq("pelican_head", 3, null, 6, 0);
		game.timerRotTime = 10;
		return game;
	}
}
