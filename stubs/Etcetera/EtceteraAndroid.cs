// Stand-in for the Etcetera Android plug-in's calls: alerts and the album chooser wait for the host, images load and save for real.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Alert
	{
		public string title, message;
		public string[] buttons;
	}

	// Alerts on screen, the newest (topmost) last; HostAnswer answers the topmost.
	public static List<Alert> Alerts = new List<Alert>();
	// The file name the album chooser was opened with, null while it is not open.
	public static string AlbumPrompt;
	// The folder saveImageToGallery copies into; null means Host.PersistentDataPath + "/Gallery".
	public static string GalleryFolder;
	// One "title: message" line per askForReview call.
	public static List<string> ReviewPrompts = new List<string>();

	static EtceteraAndroid() { Host.Resetting += () => { Alerts.Clear(); AlbumPrompt = null; ReviewPrompts.Clear(); }; }

	public static void showAlert(string title, string message, string positiveButton)
	{
		Alerts.Add(new Alert { title = title, message = message, buttons = new[] { positiveButton } });
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Alerts.Add(new Alert { title = title, message = message, buttons = new[] { positiveButton, negativeButton } });
	}

	// The user presses a button of the topmost alert.
	public static void HostAnswer(string buttonText)
	{
		if (Alerts.Count == 0) throw new InvalidOperationException("no alert is showing");
		Alert alert = Alerts[Alerts.Count - 1];
		if (Array.IndexOf(alert.buttons, buttonText) < 0) throw new ArgumentException("the alert \"" + alert.title + "\" has no button " + buttonText);
		Alerts.RemoveAt(Alerts.Count - 1);
		EtceteraAndroidManager.AlertButtonClicked(buttonText);
	}

	public static void promptForPictureFromAlbum(string name) { AlbumPrompt = name; }

	// The user picks the image at path in the open album chooser.
	public static void HostPick(string path)
	{
		if (AlbumPrompt == null) throw new InvalidOperationException("the album chooser is not open");
		AlbumPrompt = null;
		EtceteraAndroidManager.AlbumChooserSucceeded(path);
	}

	public static Texture2D textureFromFileAtPath(string filePath)
	{
		if (!File.Exists(filePath)) return null;
		Texture2D tex = new Texture2D(2, 2);
		return tex.LoadImage(File.ReadAllBytes(filePath)) ? tex : null;
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto)) return false;
		string folder = GalleryFolder ?? Path.Combine(Host.PersistentDataPath, "Gallery");
		Directory.CreateDirectory(folder);
		File.Copy(pathToPhoto, Path.Combine(folder, title + Path.GetExtension(pathToPhoto)), true);
		return true;
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore = false)
	{
		ReviewPrompts.Add(title + ": " + message);
	}
}
