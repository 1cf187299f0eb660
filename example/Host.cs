// What the engine and the player do for the scene: boot it, run frames at a fixed time step, deliver
// taps and drags, and print what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Simulated seconds run after each command: long enough for a win's popup and stars.</summary>
	public const float settle = 6f;

	public static void Boot()
	{
		Driver.Load(Scene.Build);
		Driver.Run(settle);
	}

	/// <summary>Runs one command line and returns the screen after it.</summary>
	public static string Execute(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		GameObject target = w.Length > 1 ? Find(w[1], w[0] == "activate") : null;
		if (target == null) return "no object " + (w.Length > 1 ? w[1] : "named") + "\n";
		if (w[0] == "tap" && w.Length == 2) UICamera.Tap(target);
		else if (w[0] == "send" && w.Length == 3) target.SendMessage(w[2], null, SendMessageOptions.RequireReceiver);
		else if (w[0] == "drag" && w.Length == 4) UICamera.Drag(target, new Vector2(Number(w[2]), Number(w[3])));
		else if (w[0] == "activate" && w.Length == 2) target.SetActive(true);
		else return "commands: tap NAME | send NAME MESSAGE | drag NAME DX DY | activate NAME\n";
		Driver.Run(settle);
		return Describe();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>NAME#N is the N-th object of that name (a copy's "(Clone)" may be left off), active ones only unless asked.</summary>
	public static GameObject Find(string name, bool includeInactive = false)
	{
		int n = 1, hash = name.IndexOf('#');
		if (hash >= 0 && !int.TryParse(name.Substring(hash + 1), out n)) return null;
		if (hash >= 0) name = name.Substring(0, hash);
		foreach (GameObject go in Driver.All(includeInactive))
			if ((go.name == name || go.name == name + "(Clone)") && --n == 0) return go;
		return null;
	}

	/// <summary>Each open panel with its visible labels and sprites; the game board as a grid.</summary>
	public static string Describe()
	{
		var sb = new StringBuilder();
		foreach (Panel panel in PanelManager.instance.panels)
		{
			if (panel.instance == null || !panel.instance.gameObject.activeInHierarchy) continue;
			var items = new List<string>();
			Widgets(panel.instance, items);
			sb.Append("[" + panel.prefab.name + "] ").AppendLine(string.Join(" ", items));
			if (panel.prefab.name == "Game") Grid(sb);
		}
		return sb.ToString();
	}

	static void Widgets(Transform t, List<string> items)
	{
		if (!t.gameObject.activeInHierarchy || t.GetComponent<Tile>() != null) return;
		UIWidget w = t.GetComponent<UIWidget>();
		if (w is UILabel && w.alpha > 0) items.Add("\"" + ((UILabel)w).text + "\"");
		if (w is UISysFontLabel && w.alpha > 0) items.Add("\"" + ((UISysFontLabel)w).Text + "\"");
		if (w is UISprite && w.alpha > 0 && !string.IsNullOrEmpty(((UISprite)w).spriteName)) items.Add("<" + ((UISprite)w).spriteName + ">");
		for (int i = 0; i < t.childCount; i++) Widgets(t.GetChild(i), items);
	}

	// R is the red block (Red), a, b, c... are Block#1, Block#2, Block#3...
	static void Grid(StringBuilder sb)
	{
		Board board = Board.instance;
		char[,] cells = new char[board.columns, board.rows];
		char next = 'a';
		foreach (Tile tile in board.tiles)
		{
			char c = tile.isPrimary ? 'R' : next++;
			for (int k = 0; k < tile.length; k++)
				cells[tile.dir == 0 ? tile.x + k : tile.x, tile.dir == 0 ? tile.y : tile.y + k] = c;
		}
		for (int y = 0; y < board.rows; y++)
		{
			sb.Append("   ");
			for (int x = 0; x < board.columns; x++) sb.Append(' ').Append(cells[x, y] == '\0' ? '.' : cells[x, y]);
			sb.AppendLine(y == 2 ? "  <- exit" : "");
		}
	}
}
