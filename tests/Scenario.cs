// Each test boots the scene the start boots, with its own data folder, and drives it through the
// host's commands, as a player does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scenario : IDisposable
{
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "slide-puzzle-tests", Guid.NewGuid().ToString("N"));
	protected readonly List<string> log = new List<string>();

	protected Scenario()
	{
		Application.persistentDataPath = dataPath;
		Debug.logged += log.Add;
	}

	public void Dispose()
	{
		Driver.Unload();
		Debug.logged -= log.Add;
		Directory.Delete(dataPath, true);
	}

	protected string Boot()
	{
		Host.Boot();
		return Host.Describe();
	}

	protected string Restart()
	{
		Driver.Unload();
		return Boot();
	}

	protected string Do(string command) { return Host.Execute(command); }

	/// <summary>Plays the current stage by dragging each step of the Resolver's fewest-moves answer.</summary>
	protected string Solve()
	{
		Resolver.instance.Search();
		string screen = null;
		foreach (Move m in Resolver.instance.moves.ToArray())
			screen = Do(string.Format("drag {0} {1} {2}", TileName(m.tile), (m.x2 - m.x1) * 100, (m.y1 - m.y2) * 100));
		return screen;
	}

	protected static string TileName(Tile tile)
	{
		if (tile.isPrimary) return "Red";
		int n = 0;
		foreach (Tile t in Board.instance.tiles)
			if (!t.isPrimary) { n++; if (t == tile) break; }
		return "Block#" + n;
	}

	/// <summary>How many times the clip has started on that player.</summary>
	protected static int Played(AM am, string clip)
	{
		return am.audio.played.Count(c => c != null && c.name == clip);
	}

	protected void NoErrors()
	{
		Assert.DoesNotContain(log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}
}
