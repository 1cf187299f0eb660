// The start: boots the scene as Unity would and feeds it the commands read from standard input.
// An optional argument names the folder for saved data (Application.persistentDataPath).
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) Application.persistentDataPath = args[0];
		Host.Boot();
		Console.Write(Host.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Console.Write(Host.Execute(line));
		}
		Driver.Unload();
	}
}
