using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class VisualTests
{
	public VisualTests()
	{
		Engine.Reset();
	}

	static void RunUntil(float time) => Engine.Run(time - Time.time);

	[Fact]
	public void TheHelpersScrollStartLateGrayRemoveMeasureAndThrowText()
	{
		var cleaner = Scenes.Visual();
		var ball = cleaner.gameObject;
		var ground = GameObject.Find("ground").transform;
		var bird = GameObject.Find("bird").GetComponent<Animator>();
		Assert.False(bird.enabled);
		// No grayscale shader ships, so the sprite is dimmed instead.
		Assert.Equal(0.75f, GameObject.Find("tree").GetComponent<SpriteRenderer>().color.a);

		Engine.Click(GameObject.Find("star").transform.position);
		var text = GameObject.Find("floatingT");
		Assert.Equal("Bravo!", text.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(4, -1, 0), text.transform.position);
		var throwing = text.GetComponent<Rigidbody2D>().velocity;
		Assert.True(throwing.x > 0 && throwing.y > 0);

		RunUntil(0.9f);
		Assert.False(bird.enabled);
		Assert.Equal(32, GameObject.Find("label").GetComponent<ActualFontSize>().FontSize);

		RunUntil(1.9f);
		Assert.True(ball != null);
		RunUntil(2.2f);
		Assert.True(ball == null);
		Assert.True(cleaner == null);

		// The delay is whole seconds from 1 to 3.
		RunUntil(3.1f);
		Assert.True(bird.enabled);

		// 2 units a second over a tile of 10: at 6 s the 12 units wrap to 2.
		RunUntil(6);
		Assert.Equal(-2, ground.position.x, 3);
		Assert.Equal(-4, ground.position.y);
	}
}
