using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CaveTests
{
	readonly MatchSymbolsInCave game;

	public CaveTests()
	{
		Engine.Reset();
		game = Scenes.Cave();
		Engine.Step();
	}

	/// <summary>
	/// Where each shown symbol sits, by symbol, read off the scene as a player reads it.
	/// </summary>
	static Dictionary<string, List<Vector3>> Symbols() =>
		Regex.Matches(Engine.Describe(), @"(symbol_\d+) \(([-\d.]+), ([-\d.]+)\)")
			.GroupBy(m => m.Groups[1].Value, m => new Vector3(F(m.Groups[2].Value), F(m.Groups[3].Value), 0))
			.ToDictionary(g => g.Key, g => g.ToList());

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	int LivesLeft() => game.lifeHUD.lifes.Count(life => life.activeSelf);

	[Fact]
	public void ClearingEveryPairWins()
	{
		var symbols = Symbols();
		// The pairing loop below relies on each symbol sitting on exactly two rocks, one symbol
		// per rock to instantiate.
		Assert.Equal(game.rocksToInstantiate, symbols.Count);
		Assert.All(symbols.Values, rocks => Assert.Equal(2, rocks.Count));

		foreach (var pair in symbols)
		{
			Engine.Click(pair.Value[0]);
			Engine.Click(pair.Value[1]);
			Assert.False(Symbols().ContainsKey(pair.Key));
		}
		// The win is read only after two more seconds, not straight after the last match.
		Engine.Run(2);

		Assert.Equal(1, Engine.ExitCode);
		Assert.Equal(3, LivesLeft());
	}

	[Fact]
	public void AWrongPairCostsALifeAndTheThirdLoses()
	{
		// One rock from each symbol, so any two of them differ. rocks[0] with rocks[1..3] is a
		// wrong pair each time, which needs at least four symbols.
		var rocks = Symbols().Values.Select(r => r[0]).ToList();
		for (int lost = 1; lost <= 3; lost++)
		{
			Assert.Null(Engine.ExitCode);
			Engine.Click(rocks[0]);
			Engine.Click(rocks[lost]);
			Assert.Equal(3 - lost, LivesLeft());
		}

		Assert.Equal(0, Engine.ExitCode);
		// No pair was matched, so every symbol is still on show.
		Assert.Equal(game.rocksToInstantiate, Symbols().Count);
	}

	[Fact]
	public void ClickingTheSelectedRockAgainDropsTheSelection()
	{
		var symbols = Symbols().Values.ToList();
		Engine.Click(symbols[0][0]);
		Engine.Click(symbols[0][0]);
		// Had the first rock stayed selected, this pair would be a wrong one.
		Engine.Click(symbols[1][0]);
		Engine.Click(symbols[1][1]);

		Assert.Equal(3, LivesLeft());
		// Only the second pair is gone.
		Assert.Equal(game.rocksToInstantiate - 1, Symbols().Count);
	}
}
