// The start: does the engine's part of starting the game. It registers the scenes, loads start,
// then reads one command a line from standard input (see the README) until quit, the end of the
// input or Application.Quit.
using System;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		Scenes.Register();
		Engine.Load("start");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line == "quit") break;
			Console.WriteLine(Commands.Run(line));
		}
		return 0;
	}
}
