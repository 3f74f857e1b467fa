using System.Linq;
using UnityEngine;
using Xunit;

public class CandyTests
{
	readonly CandyCrushMainScript main;
	readonly CandyCrushGrid grid;

	public CandyTests()
	{
		Engine.Reset();
		main = Scenes.Candy();
		grid = main.candyCrushGame.grid;
	}

	static bool InLine(int[,] t, int r, int c)
	{
		int n = t.GetLength(0), h = 1, v = 1;
		for (int i = c - 1; i >= 0 && t[r, i] == t[r, c]; i--) h++;
		for (int i = c + 1; i < n && t[r, i] == t[r, c]; i++) h++;
		for (int i = r - 1; i >= 0 && t[i, c] == t[r, c]; i--) v++;
		for (int i = r + 1; i < n && t[i, c] == t[r, c]; i++) v++;
		return h >= 3 || v >= 3;
	}

	/// <summary>
	/// Two neighbouring cells of different candies whose swap does (or does not) make a line, and
	/// the type moved into a line.
	/// </summary>
	(CandyCrushCell a, CandyCrushCell b, int type) FindSwap(bool makesLine)
	{
		int n = grid.cols;
		var t = new int[n, n];
		foreach (var cell in grid)
			t[cell.position.row, cell.position.col] = cell.currentCandy.type;
		for (int r = 0; r < n; r++)
			for (int c = 0; c < n; c++)
				foreach (var (r2, c2) in new[] { (r, c + 1), (r + 1, c) })
				{
					if (r2 >= n || c2 >= n || t[r, c] == t[r2, c2])
						continue;
					(t[r, c], t[r2, c2]) = (t[r2, c2], t[r, c]);
					bool first = InLine(t, r, c), line = first || InLine(t, r2, c2);
					int type = first ? t[r, c] : t[r2, c2];
					(t[r, c], t[r2, c2]) = (t[r2, c2], t[r, c]);
					if (line == makesLine)
						return (grid[r][c], grid[r2][c2], type);
				}
		return (null, null, -1);
	}

	[Fact]
	public void AMatchExplodesGrowsItsBarRefillsAndTheClockWins()
	{
		main.gameTime = 10;
		main.decayAmount = 0;
		Engine.Step();
		foreach (var bar in main.progressBars)
			bar.localScale = new Vector3(0.5f, 1, 1);
		var (a, b, type) = FindSwap(true);
		Assert.NotNull(a);
		int matched = 0;
		main.candyCrushGame.MatchDone += (matchedType, count) => matched += matchedType == type ? count : 0;

		Engine.Click(a.transform.position);
		Engine.Click(b.transform.position);
		Engine.Run(0.5f);
		// Each candy of a line grows its bar once, though every cell of the line finds it again.
		Assert.True(matched >= 3);
		Assert.Equal(0.5f + matched * main.candyPopAmount, main.progressBars[type].localScale.x, 4);
		Assert.Contains(new[] { a, b }, cell => cell.currentCandy.type == type && cell.currentCandy.isExploding);

		for (int i = 0; i < 300 && !grid.All(cell => cell.HasCandy && cell.isReady); i++)
			Engine.Step();
		Assert.All(grid, cell => Assert.True(cell.HasCandy && cell.isReady));

		Engine.Run(10);
		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(3, main.tree.CurrentChildIndex);
	}

	[Fact]
	public void ASwapThatMakesNoLinePlaysBadAndSwapsNothing()
	{
		Engine.Step();
		var (a, b, _) = FindSwap(false);
		CandyCrushElement candyA = a.currentCandy, candyB = b.currentCandy;

		Engine.Click(a.transform.position);
		Engine.Click(b.transform.position);
		Assert.True(main.sManager.IsPlaying(main.badFXClip));
		Engine.Run(1);

		Assert.Same(candyA, a.currentCandy);
		Assert.Same(candyB, b.currentCandy);
		Assert.All(grid, cell => Assert.False(cell.currentCandy.isExploding));
	}

	[Fact]
	public void NoMoreMovesIsRaisedOnlyWhenNoSwapMakesALine()
	{
		var game = main.candyCrushGame;
		int raised = 0;
		game.NoMoreMoves += () => raised++;
		game.gameEnabled = false;
		Engine.Step();
		// Every row alternates two types and every column runs through all four: no line, no move.
		foreach (var cell in grid)
			cell.currentCandy.type = (cell.position.row + 2 * cell.position.col) % 4;
		// A pair at the top of column 0 with no third candy of its type in reach.
		grid[0][0].currentCandy.type = 1;
		game.gameEnabled = true;
		Engine.Run(0.5f);
		Assert.Equal(1, raised);

		foreach (var cell in grid)
			cell.currentCandy.type = (cell.position.row + 2 * cell.position.col) % 4;
		// No pair, but the 1 on top drops between the two 1s of row 1.
		grid[0][1].currentCandy.type = 1;
		Engine.Run(0.5f);
		Assert.Equal(1, raised);
		Engine.Click(grid[0][1].transform.position);
		Engine.Click(grid[1][1].transform.position);
		Engine.Run(0.5f);
		Assert.All(new[] { grid[1][0], grid[1][1], grid[1][2] }, cell => Assert.True(cell.currentCandy.isExploding));
	}

	[Fact]
	public void OneEmptyBarFadesTheTreeAndTwoLoseBeforeTheClock()
	{
		main.gameTime = 2;
		Engine.Step();
		main.progressBars[0].localScale = Vector3.zero;
		Engine.Run(0.5f);
		Assert.Null(Engine.ExitCode);
		Assert.Equal(1, main.tree.CurrentChildIndex);

		main.progressBars[1].localScale = Vector3.zero;
		Engine.Run(5);
		Assert.Equal(0, Engine.ExitCode);
		Assert.Equal(2, main.tree.CurrentChildIndex);
	}
}
