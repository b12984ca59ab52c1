// The start: plays the engine's part for the game's scripts. It builds the scenes in code, runs frames and
// reads typed commands, one a line, from standard input or from the file named as its argument.
using System;
using System.IO;
using EngineHost;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scenes.Register();
		Engine.LoadScene(SceneName.nMain);
		Engine.Step();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!HostCommands.Execute(line))
				break;
		}
		return 0;
	}
}
