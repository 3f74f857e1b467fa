/*
 * Unit tests for shared helpers: the randomizer, number display, grid neighbours, life HUD, sound
 * manager, mouse events, particle cleanup and launch geometry. Every test class derives from
 * SceneTest, so the engine is reset before each test. Digits builds the ten-frame sequences that
 * the display and event tests need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelbeRio;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

namespace SelbeRio.Tests
{
	/// <summary>
	/// Every test starts from an empty scene.
	/// </summary>
	public abstract class SceneTest
	{
		protected SceneTest()
		{
			Engine.Reset();
		}

		/// <summary>
		/// A sequence whose frames are the children name0 to name9, like a digit.
		/// </summary>
		protected static ObjectSequence Digits(string name)
		{
			// The frames are parented before AddComponent, so they already exist when the sequence
			// component is attached.
			var go = new GameObject(name);
			for (int d = 0; d < 10; d++)
			{
				new GameObject(name + d).transform.parent = go.transform;
			}

			return go.AddComponent<ObjectSequence>();
		}
	}

	public class RandomizerTests : SceneTest
	{
		[Fact]
		public void DealsEveryNumberOnceBeforeAnyRepeats()
		{
			// Seeds Unity's random so the deal repeats the same way on every run.
			UnityEngine.Random.InitState(3);
			var rnd = new Randomizer(1, 5);
			// Three rounds of five draws over the inclusive range 1 to 5. Each round, sorted, is
			// exactly 1 to 5, so the pool refills once it is used up.
			for (int round = 0; round < 3; round++)
			{
				var dealt = Enumerable.Range(0, 5).Select(_ => rnd.getRandom()).OrderBy(n => n);
				Assert.Equal(new[] { 1, 2, 3, 4, 5 }, dealt);
			}
		}

		[Fact]
		public void StopsWithoutAutoResetUntilTheCallerResets()
		{
			// false turns auto-reset off. After the three values 0 to 2 are drawn, a fourth draw
			// throws until randomRule.Reset is called.
			var rnd = new Randomizer(0, 2, false);
			var dealt = new[] { rnd.getRandom(), rnd.getRandom(), rnd.getRandom() };
			Assert.Equal(new[] { 0, 1, 2 }, dealt.OrderBy(n => n));
			Assert.False(rnd.randomRule.hasNumbersLeft());
			Assert.Throws<InvalidOperationException>(() => rnd.getRandom());

			rnd.randomRule.Reset();
			Assert.InRange(rnd.getRandom(), 0, 2);
		}
	}

	public class NumberDisplayTests : SceneTest
	{
		/// <summary>
		/// Lists the frame index of each active digit sequence, which is the visible number read
		/// left to right.
		/// </summary>
		static int[] Shown(ObjectSequenceNumberDisplay display)
		{
			return display.numbers.Where(n => n.gameObject.activeSelf).Select(n => n.CurrentChildIndex).ToArray();
		}

		[Fact]
		public void ShowsTheDigitsAndHidesLeadingZeros()
		{
			var display = new GameObject("display").AddComponent<ObjectSequenceNumberDisplay>();
			display.numbers = new[] { Digits("hundreds"), Digits("tens"), Digits("units") };

			// For 105 all three digits show and the inner zero is kept; only the units frame for 5
			// is active.
			display.setNumber(105);
			Assert.Equal(new[] { 1, 0, 5 }, Shown(display));
			Assert.Equal("units5", display.numbers[2].CurrentChild.name);
			Assert.Single(display.numbers[2].children, c => c.activeSelf);

			// 27 needs no hundreds digit, so that sequence is hidden.
			display.setNumber(27);
			Assert.Equal(new[] { 2, 7 }, Shown(display));
			Assert.False(display.numbers[0].gameObject.activeSelf);

			// Zero still shows one 0 digit rather than none.
			display.setNumber(0);
			Assert.Equal(new[] { 0 }, Shown(display));
			Assert.Equal(0, display.currentNumber);
		}
	}

	public class GridTests : SceneTest
	{
		[Fact]
		public void NeighboursStopAtTheEdges()
		{
			// Two rows of three: cell0 cell1 cell2 on top, cell3 cell4 cell5 below.
			var grid = new GameObject("grid").AddComponent<CandyCrushGrid>();
			// With three columns, child i sits at row i / 3 and column i % 3. GridPoint takes the
			// row first: (1, 2) is cell5, which has nothing below it or to its right.
			grid.cols = 3;
			for (int i = 0; i < 6; i++)
			{
				var cell = new GameObject("cell" + i);
				cell.transform.parent = grid.transform;
				cell.AddComponent<CandyCrushCell>();
			}

			var corner = new GridPoint(0, 0);
			Assert.Null(grid.getAbove(corner));
			Assert.Null(grid.getToLeft(corner));
			Assert.Equal("cell1", grid.getToRight(corner).name);
			Assert.Equal("cell3", grid.getBelow(corner).name);
			Assert.True(grid.hasBelow(corner));
			Assert.False(grid.hasBelow(new GridPoint(1, 2)));
			Assert.Null(grid.getToRight(new GridPoint(1, 2)));

			// (0, 1) is on the top edge, so it has only three neighbours: left, right and below.
			var neighbors = grid.getNeighbors(new GridPoint(0, 1));
			Assert.Equal(3, neighbors.Length);
			foreach (var p in new[] { new GridPoint(0, 0), new GridPoint(0, 2), new GridPoint(1, 1) })
			{
				// Array.IndexOf finds the new GridPoint instances only if GridPoint compares equal
				// by row and column.
				Assert.NotEqual(-1, Array.IndexOf(neighbors, p));
			}

			Assert.Equal(new GridPoint(1, 1), grid.getPositionOfDirectChild(grid[1][1]));
			// Enumerating the grid yields the cells in child order.
			Assert.Equal(Enumerable.Range(0, 6).Select(i => "cell" + i), grid.Select(c => c.name));
		}
	}

	public class LifeHUDTests : SceneTest
	{
		[Fact]
		public void DecreaseLifesCountsDownToZero()
		{
			var hud = new GameObject("hud").AddComponent<LifeHUD>();
			hud.lifes = new[] { new GameObject("life0"), new GameObject("life1"), new GameObject("life2") };

			// Each call switches off the last active icon and returns the lives left; once at 0 it
			// keeps returning 0.
			Assert.Equal(2, hud.decreaseLifes());
			Assert.False(hud.lifes[2].activeSelf);
			Assert.Equal(1, hud.decreaseLifes());
			Assert.Equal(0, hud.decreaseLifes());
			Assert.Equal(0, hud.decreaseLifes());
			Assert.All(hud.lifes, l => Assert.False(l.activeSelf));
		}
	}

	public class SoundTests : SceneTest
	{
		[Fact]
		public void ResetDropsTheEarlierSounds()
		{
			var old = SoundManager.getInstance();
			var boom = old.addSound(AudioClip.Create("boom", 44100, 1, 44100, false), SoundGroups.SFX);
			old.Play(boom);
			Assert.True(old.IsPlaying(boom));

			// reset destroys the old manager. The step lets Unity's deferred destroy take effect,
			// after which the old reference compares equal to null.
			SoundManager.reset();
			var fresh = SoundManager.getInstance();
			Engine.Step();

			Assert.NotSame(old, fresh);
			Assert.True(old == null);
			// The new manager has no AudioSource, so the clip added before the reset is not
			// carried over.
			Assert.Empty(fresh.GetComponents<AudioSource>());
			Assert.Same(fresh, SoundManager.getInstance());
		}
	}

	public class EventTests : SceneTest
	{
		[Fact]
		public void MouseEventTargetIsFoundOnAParent()
		{
			var sequence = Digits("fish");
			var frame = sequence.CurrentChild;
			// The collider and handler are on a frame, but the reported target is the parent
			// sequence. One click raises POINTER_DOWN and then CLICK.
			frame.AddComponent<BoxCollider2D>();
			var got = new List<(ObjectSequence, MouseEventType)>();
			frame.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += (target, type) => got.Add((target, type));

			Engine.Click(frame.transform.position);

			Assert.Equal(new[] { (sequence, MouseEventType.POINTER_DOWN), (sequence, MouseEventType.CLICK) }, got);
		}

		[Fact]
		public void ParticleSystemCleanerDestroysItsObjectWhenDone()
		{
			var effect = new GameObject("stars");
			var main = effect.AddComponent<ParticleSystem>().main;
			// With a 0.5 s duration the object is still there at 0.4 s; by 0.6 s it is destroyed
			// and the event has fired exactly once.
			main.duration = 0.5f;
			var cleaner = effect.AddComponent<ParticleSystemCleaner>();
			int done = 0;
			cleaner.ParticleSystemDone += target => done++;

			Engine.Run(0.4f);
			Assert.True(effect != null);
			Assert.Equal(0, done);

			Engine.Run(0.2f);
			Assert.True(effect == null);
			Assert.Equal(1, done);
		}
	}

	public class GeomTests : SceneTest
	{
		[Theory]
		[InlineData(3f, 1f)]
		[InlineData(-4f, -2f)]
		public void LaunchedObjectPassesThroughItsTarget(float x, float y)
		{
			var thrown = new GameObject("thrown");
			// The Rigidbody2D gives the thrown object physics, so gravity bends its path.
			thrown.AddComponent<Rigidbody2D>();
			var to = new Vector3(x, y, 0);
			Geom.launchObj(thrown, thrown.transform.position, to, 40);

			// The height where the path crosses the target's x, between two frames.
			float? crossing = null;
			// Stops at the first frame pair that straddles the target's x, or after 200 frames.
			for (int i = 0; i < 200 && crossing == null; i++)
			{
				Vector3 before = thrown.transform.position;
				Engine.Step();
				Vector3 after = thrown.transform.position;
				// The product is at most zero when the two positions lie on opposite sides of x or
				// one is on it. The second check avoids dividing by zero.
				if ((before.x - x) * (after.x - x) <= 0 && before.x != after.x)
				{
					// Linear interpolation: from (2.8, 0.9) to (3.2, 1.1) with x = 3 gives 0.9 +
					// 0.2 * 0.2 / 0.4 = 1.0.
					crossing = before.y + (after.y - before.y) * (x - before.x) / (after.x - before.x);
				}
			}

			// Frame-by-frame stepping drifts the path down by about g * dt * t / 2.
			Assert.NotNull(crossing);
			// A 0.15 tolerance covers the downward drift of frame-by-frame stepping.
			Assert.InRange(crossing.Value, y - 0.15f, y + 0.15f);
		}
	}
}
