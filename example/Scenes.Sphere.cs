using DG.Tweening;
using SelbeRio.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Sphere: three numbered spheres rise from below; the one with the largest number flies to the
	/// point and glows.
	/// </summary>
	public static SphereNumberGame Sphere()
	{
		MainCamera();
		var game = Obj<SphereNumberGame>("Sphere");
		game.ClickFX = Clip("click");
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.lifeHud = Lives();
		game.StarsFX = Effect("stars");
		game.ElinaHead = Seq("head", 3, null, -6, 2);
		game.AnimalSequence = Seq("animal", 4, null, 5, 2);
		game.point = Obj("point", null, 5, 0).transform;

		game.SphereSequence = new ObjectSequence[3];
		game.Numbers = new ObjectSequenceNumberDisplay[3];
		game.Glow = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			Transform sphere = Obj("sphere_" + i, null, 3 * i - 4, -6).transform;
			game.SphereSequence[i] = Seq("ball_" + i, 2, sphere);
			game.SphereSequence[i].gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
			game.Numbers[i] = Digits("number_" + i, 2, sphere);
			game.Glow[i] = Obj("glow_" + i, Prefabs);
			game.Glow[i].AddComponent<ParticleSystem>();
		}
		game.easyStyle = Ease.OutBack;
		game.Yvalue = 5;
		// 3 spheres a round, all numbers different, from the 21 numbers 10 to 30: at most 7 rounds.
		game.ToAsk = 5;
		return game;
	}
}
