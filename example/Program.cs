using System;

/// <summary>
/// The start: plays Unity's part for the game's scripts. It loads the first scene ("Intro", or the one
/// named on the command line), runs the player loop and reads typed lines that stand for the player's
/// touches. Without input it runs a few seconds, prints `show` and exits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Runner runner = new Runner();
		runner.Start(args.Length > 0 ? args[0] : "Intro", Runner.DefaultDataPath());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.Write(runner.Execute(line));
		}
		if (line == null)
		{
			runner.Execute("wait 3");
			Console.Write(runner.Execute("show"));
		}
		runner.Quit();
		return 0;
	}
}
