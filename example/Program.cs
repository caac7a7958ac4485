using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>Starts the game and reads commands, one a line, until end of input or Application.Quit.</summary>
	public static void Main()
	{
		string sPrefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "playerprefs.txt");
		Host host = new Host(sPrefs);
		host.Start();
		string line;
		while (!Engine.bQuit && (line = Console.ReadLine()) != null) host.Execute(line);
		if (!Engine.bQuit) PlayerPrefs.Save();
	}
}
