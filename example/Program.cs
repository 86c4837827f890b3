using System;
using System.IO;

namespace Example
{
	/// <summary>
	/// The start: boots the game, then reads one command a line from standard input.
	/// Usage: dotnet run --project example [-- --data DIR] [--version V]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game", "data");
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") data = args[i + 1];
				if (args[i] == "--version") UnityEngine.Application.version = args[i + 1];
			}
			var host = new Host(data, Console.Out);
			host.Boot();
			string line;
			while (!host.HasQuit && (line = Console.ReadLine()) != null)
			{
				host.Execute(line);
			}
			return 0;
		}
	}
}
