// The host: dotnet run --project example -- [--data DIR] [--server DIR]
// Builds the Start scene, runs frames until the Title scene shows, prints the screen, then reads one command a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "save", server = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
		}
		Host.Start(Path.GetFullPath(data), server == null ? null : Path.GetFullPath(server), Environment.TickCount);
		Console.Write(Host.Screen());
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			string reply = Host.Command(line);
			if (reply != null) Console.Write(reply);
		}
		Host.Quit();
		return 0;
	}
}
