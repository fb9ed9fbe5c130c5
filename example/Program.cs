// The start: builds the app's objects, runs the frames and performs the user's actions from an
// actions file, one a line, as the engine would deliver them. The log goes to standard output.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string actionsFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "startup.txt");
		string dataFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "colouring-app");
		SceneBuilder scene = new SceneBuilder(Path.GetFullPath(dataFolder));
		scene.Load();
		foreach (string line in File.ReadAllLines(actionsFile)) {
			if (line.Trim().Length > 0 && !line.StartsWith("#")) {
				Perform(scene, line.Trim());
			}
		}
		Console.WriteLine("Active panels: " + string.Join(", ", ActivePanels()));
		return 0;
	}

	/// <summary>
	/// One user action: "wait S" runs S seconds of frames, "click NAME" clicks the object of that
	/// name or path through the UI event system.
	/// </summary>
	public static void Perform(SceneBuilder scene, string action)
	{
		Console.WriteLine("> " + action);
		string[] words = action.Split(' ', 2);
		switch (words[0]) {
		case "wait":
			Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "click":
			GameObject target = GameObject.Find(words[1]);
			if (target == null || !UICamera.HostClick(target)) {
				Console.WriteLine("Nothing to click: " + words[1]);
			}
			Host.Step();
			break;
		default:
			throw new ArgumentException("Unknown action: " + action);
		}
	}

	public static string[] ActivePanels()
	{
		return Array.ConvertAll(NGUITools.FindActive<UIPanel>(), p => p.name);
	}
}
