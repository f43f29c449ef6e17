using System;
using UnityEngine;

/// <summary>Starts the title scene and runs the commands read from standard input (see Host.Execute).</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Setup();
		EngineHost.LoadScene(0);
		EngineHost.Step();
		string line;
		while(!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if(line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			if(line == "quit")
				break;
			Host.Execute(line);
		}
	}
}
