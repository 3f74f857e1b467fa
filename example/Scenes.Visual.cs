using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The visual helpers' example, no game: a scrolling ground, a bird whose animation starts
	/// late, a grayed tree, a ball removed when its tween ends, a label and a star that throws a
	/// floating "Bravo!" when clicked.
	/// </summary>
	public static DOTweenCleaner Visual()
	{
		MainCamera();
		// At 2 units a second over a tile of 10, it slides left and jumps back every 5 s.
		var ground = Obj<BackgroundRepeater>("ground", null, 0, -4);
		ground.gameObject.AddComponent<SpriteRenderer>();
		ground.scrollSpeed = 2;
		ground.tileSizeZ = 10;

		// Built inactive so the Animator is assigned before Awake, as a loaded scene would be.
		var bird = Sprite("bird", null, -6, 2);
		bird.SetActive(false);
		var late = bird.AddComponent<AnimRandomStart>();
		late.AnimationControler = bird.GetComponent<Animator>();
		late.MinStartTime = 1;
		late.MaxStartTime = 4;
		bird.SetActive(true);

		Sprite("tree", null, -3, 0).AddComponent<EDUGrayscale>();

		var ball = Sprite("ball", null, 0, 0);
		var move = ball.AddComponent<DOTweenAnimation>();
		move.endValue = new Vector3(4, 2, 0);
		move.duration = 2;
		var cleaner = ball.AddComponent<DOTweenCleaner>();
		move.onComplete.AddListener(cleaner.RaiseDone);

		var label = Obj<Text>("label", null, 0, 4);
		label.text = "Visual";
		label.fontSize = 32;
		label.gameObject.AddComponent<ActualFontSize>();

		var star = Box(Sprite("star", null, 4, -1));
		star.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
		{
			if (type == MouseEventType.Clicked)
				FloatingText.makeFloatingText("Bravo!", target.transform.position, Color.green, "Fonts/Arial");
		};
		return cleaner;
	}
}
