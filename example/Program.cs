using System;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>
/// The start: `--data DIR` (default ./save) holds the save files; commands come one a line from
/// standard input: wait S, screen, tap X, drag X Y ..., key escape, quit.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int dataIndex = Array.IndexOf(args, "--data");
		Host host = new Host(dataIndex >= 0 ? args[dataIndex + 1] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				break;
			try
			{
				switch (words[0])
				{
					case "wait": host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
					case "screen": Console.Write(host.Screen()); break;
					case "tap": host.Tap(words[1]); break;
					case "drag": host.Drag(words.Skip(1).ToArray()); break;
					case "key": host.Key(words[1]); break;
					default: Console.WriteLine("unknown command: " + line); break;
				}
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e.Message);
			}
		}
		host.Quit();
	}
}
