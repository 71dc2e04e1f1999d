using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `dotnet run --project example` does, with the save folder in a fresh
/// temporary directory, and keeps what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "wordgame-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected Host host;

	protected GameTest()
	{
		Console.SetOut(output);
	}

	/// <summary>A new run of the game on this test's save folder, played up to the main menu; scene changes the game's scene once it is built.</summary>
	protected Host Start(Action scene = null)
	{
		host = new Host(dir);
		if (scene != null)
			Player.RegisterScene(1, () =>
			{
				Scenes.BuildScene1();
				scene();
			});
		host.Wait(4);
		return host;
	}

	/// <summary>Quits the running game and starts it again on the same save folder.</summary>
	protected Host Restart(Action scene = null)
	{
		host.Quit();
		return Start(scene);
	}

	protected string Screen()
	{
		return host.Screen();
	}

	/// <summary>Drags across the wheel's tiles that show the word's letters.</summary>
	protected void Spell(string word)
	{
		string screen = Screen();
		host.Drag(word.Select(c => Regex.Match(screen, @"(\d+)\. PotTile\(Clone\) """ + c + "\"").Groups[1].Value).ToArray());
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Player.Reset();
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}
}
