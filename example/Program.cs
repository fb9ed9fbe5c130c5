// The start: builds the app's objects, runs the frames and performs the user's actions from an
// actions file, one a line, as the engine would deliver them. The log goes to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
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
		Report();
		foreach (string line in File.ReadAllLines(actionsFile)) {
			if (line.Trim().Length > 0 && !line.StartsWith("#")) {
				Perform(line.Trim());
				Report();
			}
		}
		return 0;
	}

	static readonly Dictionary<string, int> reported = new Dictionary<string, int>();
	static readonly HashSet<EtceteraAndroid.Alert> alertsReported = new HashSet<EtceteraAndroid.Alert>();
	static string panelsReported;

	static void Report<T>(string tag, IList<T> items, Func<T, string> text)
	{
		int done;
		reported.TryGetValue(tag, out done);
		for (; done < items.Count; done++) {
			Console.WriteLine("[" + tag + "] " + text(items[done]));
		}
		reported[tag] = done;
	}

	/// <summary>
	/// What the user would hear and see since the last report, and what the app asked of the device:
	/// sounds, alerts, web pages, Java calls, movies, printed files, review prompts, levels, quitting and the panels shown.
	/// </summary>
	static void Report()
	{
		Report("sound", Host.SoundsPlayed, c => c.name);
		foreach (EtceteraAndroid.Alert a in EtceteraAndroid.Alerts) {
			if (alertsReported.Add(a)) {
				Console.WriteLine("[alert] " + a.title + ": " + a.message + " (" + string.Join(", ", a.buttons) + ")");
			}
		}
		Report("url", Host.OpenedUrls, u => u);
		Report("android", Host.AndroidCalls, c => c);
		Report("movie", Host.Movies, m => m);
		Report("print", NativeRecords.PrintedFiles, f => f);
		Report("review", EtceteraAndroid.ReviewPrompts, r => r);
		Report("level", Host.LevelRequests, l => l);
		Report("quit", Host.QuitRequested ? new[] { "" } : new string[0], q => "the app quits");
		string panels = string.Join(", ", ActivePanels());
		if (panels != panelsReported) {
			Console.WriteLine("[panels] " + panels);
			panelsReported = panels;
		}
	}

	public static string[] ActivePanels()
	{
		// The screens: panels right under a UI camera.
		UIPanel[] panels = Array.FindAll(NGUITools.FindActive<UIPanel>(), p => p.transform.parent != null && p.transform.parent.GetComponent<UICamera>() != null);
		return Array.ConvertAll(panels, p => p.name);
	}

	static float F(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The object of that name or path; a last part "#i" is the parent's i-th child.
	/// </summary>
	static GameObject Named(string nameOrPath)
	{
		int slash = nameOrPath.LastIndexOf("/#");
		GameObject target = slash < 0 ? GameObject.Find(nameOrPath) : GameObject.Find(nameOrPath.Substring(0, slash));
		if (target != null && slash >= 0) {
			int index = int.Parse(nameOrPath.Substring(slash + 2));
			target = index < target.transform.childCount ? target.transform.GetChild(index).gameObject : null;
		}
		if (target == null) {
			Console.WriteLine("Nothing named " + nameOrPath);
		}
		return target;
	}

	/// <summary>
	/// Moves the given fingers from their start to their end positions over ten frames, then lifts them.
	/// </summary>
	static void Fingers(Vector2[] from, Vector2[] to)
	{
		for (int step = 0; step <= 10; step++) {
			for (int i = 0; i < from.Length; i++) {
				Host.SetTouch(i, Vector2.Lerp(from[i], to[i], step / 10f));
			}
			Host.Step();
		}
		for (int i = 0; i < from.Length; i++) {
			Host.EndTouch(i);
		}
		Host.Step(2);
	}

	/// <summary>
	/// One user action, as the engine would deliver it:
	/// wait S | click NAME | tap X Y | drag X1 Y1 X2 Y2 | pinch X Y D1 D2 | pan X1 Y1 X2 Y2 | twist X Y D A1 A2 |
	/// uidrag NAME DX DY | slide NAME VALUE | key KEYCODE | answer BUTTON | pick FILE |
	/// network on|off | labels NAME | show NAME | files | release BUTTON | send Stylus StylusInputReceived TEXT
	/// </summary>
	public static void Perform(string action)
	{
		Console.WriteLine("> " + action);
		string[] w = action.Split(' ');
		string rest = action.Substring(w[0].Length).Trim();
		GameObject target;
		switch (w[0]) {
		case "wait":
			Host.Run(F(w[1]));
			break;
		case "click":
			target = Named(rest);
			if (target != null && !UICamera.HostClick(target)) {
				Console.WriteLine("The click on " + rest + " was not taken");
			}
			Host.Step();
			break;
		case "tap":
			Host.SetTouch(0, new Vector2(F(w[1]), F(w[2])));
			Host.Step();
			Host.EndTouch(0);
			Host.Step(2);
			break;
		case "drag":
			Fingers(new[] { new Vector2(F(w[1]), F(w[2])) }, new[] { new Vector2(F(w[3]), F(w[4])) });
			break;
		case "pinch": {
			Vector2 centre = new Vector2(F(w[1]), F(w[2]));
			Vector2 half1 = new Vector2(F(w[3]) / 2f, 0f), half2 = new Vector2(F(w[4]) / 2f, 0f);
			Fingers(new[] { centre - half1, centre + half1 }, new[] { centre - half2, centre + half2 });
			break;
		}
		case "pan": {
			Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4])), apart = new Vector2(50f, 0f);
			Fingers(new[] { from - apart, from + apart }, new[] { to - apart, to + apart });
			break;
		}
		case "twist": {
			Vector2 centre = new Vector2(F(w[1]), F(w[2]));
			float radius = F(w[3]) / 2f, from = F(w[4]) * Mathf.Deg2Rad, to = F(w[5]) * Mathf.Deg2Rad;
			Vector2 arm1 = new Vector2(Mathf.Cos(from), Mathf.Sin(from)) * radius, arm2 = new Vector2(Mathf.Cos(to), Mathf.Sin(to)) * radius;
			Fingers(new[] { centre - arm1, centre + arm1 }, new[] { centre - arm2, centre + arm2 });
			break;
		}
		case "uidrag":
			target = Named(w[1]);
			if (target != null) {
				UICamera.HostPress(target, true);
				for (int i = 0; i < 10; i++) {
					UICamera.HostDrag(target, new Vector2(F(w[2]), F(w[3])) / 10f);
					Host.Step();
				}
				UICamera.HostPress(target, false);
			}
			Host.Step();
			break;
		case "slide":
			target = Named(w[1]);
			if (target != null) {
				target.GetComponent<UIProgressBar>().value = F(w[2]);
			}
			Host.Step();
			break;
		case "key":
			// P is the stylus's power-on, and no stylus is attached.
			if (w[1] == "P") {
				Console.WriteLine("No stylus is attached: key P changes nothing");
			} else {
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			}
			Host.Step();
			break;
		case "answer":
			EtceteraAndroid.HostAnswer(rest);
			Host.Step();
			break;
		case "pick":
			EtceteraAndroid.HostPick(Path.GetFullPath(rest));
			Host.Step();
			break;
		case "network":
			Host.InternetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			break;
		case "labels":
			target = Named(rest);
			if (target != null) {
				foreach (UILabel label in target.GetComponentsInChildren<UILabel>()) {
					Console.WriteLine("[label] " + label.transform.parent.name + "/" + label.name + ": " + label.text);
				}
			}
			break;
		case "show":
			target = Named(rest);
			if (target != null) {
				Console.WriteLine("[show] " + rest + ": active " + target.activeInHierarchy + ", position " + target.transform.localPosition + ", scale " + target.transform.localScale);
			}
			break;
		case "files":
			foreach (string file in Directory.GetFiles(Host.PersistentDataPath, "*", SearchOption.AllDirectories)) {
				Console.WriteLine("[file] " + Path.GetRelativePath(Host.PersistentDataPath, file));
			}
			break;
		case "release":
			if (!EasyButton.Release(rest)) {
				Console.WriteLine("No button " + rest);
			}
			Host.Step();
			break;
		case "send":
			// Only the stylus plug-in sends messages, and only StylusInputReceived to the Stylus object.
			if (w[1] != "Stylus" || w[2] != "StylusInputReceived") {
				Console.WriteLine("No plug-in sends " + w[2] + " to " + w[1]);
			} else if (int.Parse(w[3].Split(':')[0]) == 7) {
				Console.WriteLine("No stylus is attached: command 7, its power-on, changes nothing");
			} else if ((target = Named(w[1])) != null) {
				target.SendMessage(w[2], w[3]);
			}
			Host.Step();
			break;
		default:
			throw new ArgumentException("Unknown action: " + action);
		}
	}
}
