using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static player loop, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartupTests
{
	public static SceneBuilder NewScene()
	{
		string folder = Path.Combine(Path.GetTempPath(), "colouring-tests", Guid.NewGuid().ToString());
		return new SceneBuilder(folder);
	}

	/// <summary>
	/// Starts the app and opens the property group's free page, as a user would.
	/// </summary>
	public static SceneBuilder OpenFreePage()
	{
		SceneBuilder scene = NewScene();
		scene.Load();
		Host.Run(4f);
		Program.Perform("click Cruise01");
		Program.Perform("click LineArtGrid/#0");
		Host.Run(1f);
		return scene;
	}

	[Fact]
	public void SplashPlaysIntroThenSwitchesToTitle()
	{
		SceneBuilder scene = NewScene();
		PlayerPrefs.SetInt("TalkedToLambie", 1);
		scene.Load();
		Host.Step(2);
		Assert.True(ColouringManager.isStarted);
		Assert.Equal(768, scene.colouringManager.strokeRenderTexture.width);
		Assert.Same(scene.colouringManager.strokeRenderTextureStatic, scene.colouringManager.strokeCameraDoNotClear.targetTexture);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "IntroDialog");
		Assert.Equal(0, PlayerPrefs.GetInt("TalkedToLambie", 1));

		Host.Run(2f);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "InitialSample");
		Assert.True(GameObject.Find("InitialSample") == null);
		Assert.False(scene.titlePanel.gameObject.activeSelf);
		Host.Run(2f);
		Assert.True(scene.titlePanel.gameObject.activeSelf);
		Assert.True(scene.splashPanel == null);
	}
}
