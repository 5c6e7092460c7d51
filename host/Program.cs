// The host's part: starts the game as the engine would (builds "Main Menu Scene"), then runs
// frames and reads commands, one a line, from standard input or from the file named as argument.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			GameHost.Start();
			string line;
			while ((line = input.ReadLine()) != null)
				if (!GameHost.Run(line, Console.Out)) return 0;
			GameHost.Quit();
			return 0;
		}
	}
}
