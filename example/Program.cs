// The host's stand-in part: the program's entry, starting at the menu and reading one typed command a line.
using System;
using System.Text;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Console.OutputEncoding = Encoding.UTF8;
			Host host = new Host();
			string line;
			while (!Application.HasQuit && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
					continue;
				// Piped commands are echoed so that each answer follows its command
				if (Console.IsInputRedirected)
					Console.WriteLine("> " + line);
				Console.WriteLine(host.Run(line));
				if (line == "quit")
					break;
			}
		}
	}
}
