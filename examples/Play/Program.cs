// The start: `dotnet run --project examples/Play -- [--platform PC|Gamestick] [--server HOST:PORT]
// [--data DIR] [SCRIPT]` reads commands, one a line, from SCRIPT or standard input.
using System;
using System.IO;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string platform = "PC", server = null, data = null, script = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--platform") platform = args[++i];
				else if (args[i] == "--server") server = args[++i];
				else if (args[i] == "--data") data = args[++i];
				else script = args[i];
			}
			TextReader input = script == null ? Console.In : File.OpenText(script);
			var host = new Host(platform, server, data, Console.Out);
			string line;
			while (!host.Quit && (line = input.ReadLine()) != null) host.Do(line);
			return 0;
		}
	}
}
