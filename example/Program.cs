/*
 * Sets up the game named on the command line and plays it from typed commands. Main resets the
 * engine, builds the scene, steps one frame, then reads lines until a script sets Engine.ExitCode,
 * input ends or quit is typed. Run turns each line's words into engine calls: describe the scene,
 * click a point or a named active object, move the mouse, or run for some seconds.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the named game's scene, then plays it from commands typed one a line.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string game = args.Length > 0 ? args[0] : null;
		// A missing or unknown game name prints the usage and returns 2 before the engine is
		// touched.
		if (game == null || !Scenes.Games.Contains(game))
		{
			Console.WriteLine("usage: dotnet run --project example -- GAME");
			Console.WriteLine("games: " + string.Join(", ", Scenes.Games));
			return 2;
		}
		Engine.Reset();
		Scenes.Build(game);
		// The first frame runs the scripts' Start, as the engine does before anything is seen.
		Engine.Step();
		Console.WriteLine("commands: look, click NAME, click X Y, move X Y, wait SECONDS, quit");
		string line;
		// ExitCode is checked before reading, so no further line is read once a game ends.
		while (Engine.ExitCode == null && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			try
			{
				Run(words);
			}
			catch (FormatException)
			{
				Console.WriteLine("not a number: " + line);
			}
		}
		if (Engine.ExitCode != null)
			Console.WriteLine(Engine.ExitCode == 1 ? "won (1)" : "lost (0)");
		return 0;
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "look":
				Console.Write(Engine.Describe());
				break;
			// Three words with a float first make a point; otherwise "click big rock" looks up
			// "big rock".
			case "click" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _):
				Engine.Click(Point(words));
				break;
			case "click" when words.Length >= 2:
				string name = string.Join(" ", words.Skip(1));
				GameObject target = GameObject.Find(name);
				if (target == null)
					Console.WriteLine("no active object named " + name);
				else
					Engine.Click(target.transform.position);
				break;
			case "move" when words.Length == 3:
				Engine.MoveMouse(Point(words));
				Engine.Step();
				break;
			case "wait" when words.Length == 2:
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("commands: look, click NAME, click X Y, move X Y, wait SECONDS, quit");
				break;
		}
	}

	static Vector3 Point(string[] words) =>
		new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
}
