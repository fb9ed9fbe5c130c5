// Rooms and their interactions: loading, switching and unloading rooms, the AR hand-over, and taps, drags and timers in a room.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : SmallScene
{
	/// <summary>
	/// Builds a SimpleSpawner for the named level, expecting a root called the level name plus
	/// "Root", and wraps it in a description for the given id. The root name matches what the
	/// LevelLoader in the first test builds, which is what lets the spawner find and take over the
	/// loaded root.
	/// </summary>
	static SceneManager.SceneDescription Room(SceneManager.SceneId id, string level)
	{
		SimpleSpawner spawner = Make(level + "Spawner").AddComponent<SimpleSpawner>();
		spawner.levelName = level;
		spawner.levelRootName = level + "Root";
		spawner.inGameUI = Make(level + "UI").AddComponent<UIPanel>();
		return new SceneManager.SceneDescription { sceneId = id, spawner = spawner };
	}

	/// <summary>
	/// Adds T to a box made by Box at x, y, so a tap aimed at that spot reaches it.
	/// </summary>
	static T On<T>(string name, float x, float y) where T : Component { return Box(name, x, y).AddComponent<T>(); }

	/// <summary>
	/// Stopped at the start so a test can see an interaction start it playing.
	/// </summary>
	static ParticleSystem Stopped(string name)
	{
		ParticleSystem p = Make(name).AddComponent<ParticleSystem>();
		p.Stop();
		return p;
	}

	[Fact]
	public void RoomsLoadSwitchUnloadAndHandOverToAR()
	{
		// The host's levels each build their root, with a camera.
		Host.LevelLoader = level => Make("RoomCamera", Make(level + "Root")).AddComponent<Camera>();
		SceneManager rooms = Make("Rooms").AddComponent<SceneManager>();
		SceneManager.SceneDescription living = Room(SceneManager.SceneId.MMCHLivingRoom, "LivingRoom"), kitchen = Room(SceneManager.SceneId.MMCHKitchen, "Kitchen");
		rooms.sceneDescriptions = new[] { living, kitchen };
		ColouringAppStateManager colouring = Make("Colouring").AddComponent<ColouringAppStateManager>();
		GameObject toolbar = Make("Toolbar", colouring.gameObject);
		Host.Step();
		// Before any room is activated, its in-game UI is off.
		Assert.False(living.spawner.inGameUI.gameObject.activeSelf);

		rooms.ActivateSceneAndCamera(SceneManager.SceneId.MMCHLivingRoom);
		// Two steps give the level request time to complete and the spawner time to adopt the
		// root.
		Host.Step(2);
		Assert.Same(living.spawner.transform, GameObject.Find("LivingRoomRoot").transform.parent);
		Assert.True(living.spawner.inGameUI.gameObject.activeSelf);
		Assert.Same(living.spawner, SimpleSpawner.GetActiveSimpleSpawner());
		colouring.Transition_Colouring_To_AR();
		rooms.ActivateSceneForAR(SceneManager.SceneId.MMCHLivingRoom);
		Host.Step();
		// Going to AR hides the colouring toolbar and turns the room's camera off.
		Assert.False(toolbar.activeSelf || living.spawner.GetComponentInChildren<Camera>().enabled);
		// The level is requested once, even though the room is activated both for normal play and
		// for AR.
		Assert.Equal(new[] { "LivingRoom" }, Host.LevelRequests);	// loaded once
		colouring.Transition_AR_To_Colouring();
		Assert.True(toolbar.activeSelf);
		NoErrors();

		rooms.SwitchLivingRoomKitchen();
		rooms.ActivateSceneAndCamera(rooms.currentlySelectedScene);
		Host.Step(2);
		// Switching to the kitchen loads it alongside the living room, and while two spawners are
		// loaded none of them counts as the active one.
		Assert.Null(SimpleSpawner.GetActiveSimpleSpawner());	// two rooms are loaded
		living.spawner.DestroyMe();
		Host.Step();
		// Destroying the living-room spawner removes its root and hides its UI, which leaves the
		// kitchen as the only active spawner.
		Assert.True(GameObject.Find("LivingRoomRoot") == null && !living.spawner.inGameUI.gameObject.activeSelf);
		Assert.Same(kitchen.spawner, SimpleSpawner.GetActiveSimpleSpawner());
		rooms.SwitchLivingRoomKitchen();
		// SwitchLivingRoomKitchen toggles between the two ids, so a second call returns to the
		// living room.
		Assert.Equal(SceneManager.SceneId.MMCHLivingRoom, rooms.currentlySelectedScene);
	}

	[Fact]
	public void TapsPlayDialogueAnimationsSoundsAndEffects()
	{
		MainCamera();
		Make("EasyTouch").AddComponent<EasyTouch>();
		// The pump clip is 0.4 seconds long, shorter than the 0.5-second pump animations.
		AudioClip hello = Clip("Hello"), pump = Clip("Pump", 0.4f), hiss = Clip("Hiss"), on = Clip("On"), off = Clip("Off"), water = Clip("Water");
		AudioClip[] sfx = { Clip("Sfx0"), Clip("Sfx1") };
		On<PlayDialogueOnTap>("Doc", -2f, 4f).dialogueClips = new[] { hello };
		PressureCuffInteraction cuff = On<PressureCuffInteraction>("Cuff", 0f, 4f);
		cuff.pumpClips = new[] { pump, hiss };
		Animation cuffAnim = Anim(cuff.gameObject, 0.5f, "Pump1", "Pump2", "Pump3");
		PullChartInteraction chart = On<PullChartInteraction>("Chart", 2f, 4f);
		chart.openChartClip = new[] { on }; chart.closeChartClip = new[] { off }; chart.chartSFXClip = sfx;
		Animation chartAnim = Anim(chart.gameObject, 0.5f, "ChartOpen", "ChartClose");
		GameObject bench = Make("Toolbench");
		Animation benchAnim = Anim(bench, 0.5f, "SinkOn", "SinkOff", "DoorOpen", "DoorClose");
		ToolbenchDoorsInteraction doors = On<ToolbenchDoorsInteraction>("Doors", 0f, 2f);
		doors.toolbenchObject = bench; doors.doorsOpenClip = new[] { on }; doors.doorsCloseClip = new[] { off }; doors.doorsSFXClip = sfx;
		SinkInteraction sink = On<SinkInteraction>("Sink", -2f, 2f);
		sink.toolbenchObject = bench; sink.sinkOnClip = new[] { on }; sink.sinkOffClip = new[] { off }; sink.sinkSFXClip = sfx;
		sink.waterLoop = water; sink.waterParticles = Stopped("Water");
		SoapDispenserBubbles soap = On<SoapDispenserBubbles>("Soap", 2f, 2f);
		soap.soapBubbles = Stopped("Bubbles");
		GameObject jar = On<ShakeOnTap>("Jar", -2f, 0f).gameObject;
		// Dress 4 has its picture in the pictures folder, dress 5 has none.
		Directory.CreateDirectory(ColouringManager.GetPictureFolderPath());
		File.WriteAllBytes(ColouringManager.GetPictureFolderPath() + "/Doc4.png", new Texture2D(4, 2).EncodeToPNG());
		Material docMaterial = Mat();
		ExtraDress[] dresses = new ExtraDress[2];
		for (int i = 0; i < 2; i++) {
			// Each dress is made inactive, given its number and materials, and only then
			// activated, so its start-up sees the fields already set.
			dresses[i] = Box("Dress" + (4 + i), i * 2f, 0f, false).AddComponent<ExtraDress>();
			dresses[i].number = 4 + i; dresses[i].DocMaterial = docMaterial; dresses[i].thisMaterial = Mat();
			dresses[i].gameObject.SetActive(true);
		}
		Host.Step();
		Assert.False(dresses[1].gameObject.activeSelf);
		// Dress 5 has no saved picture and hides itself. Dress 4 loads its 4 x 2 PNG as
		// _ColouringTex, so the texture width is 4.
		Assert.Equal(4, dresses[0].thisMaterial.GetTexture("_ColouringTex").width);

		Tap(GameObject.Find("Doc"));
		Tap(new Vector2(5f, 5f));	// nothing there
		Assert.Equal(1, Played(hello));
		// Each round plays the next pump animation, and a second tap while it runs changes
		// nothing. After three rounds the pump clip has played three times and the hiss once.
		for (int i = 1; i <= 3; i++) {
			Tap(cuff.gameObject);
			Tap(cuff.gameObject);	// while it pumps: ignored
			Assert.True(cuffAnim["Pump" + i].enabled);
			Host.Run(0.5f);
		}
		Assert.Equal(new[] { 3, 1 }, new[] { Played(pump), Played(hiss) });

		Tap(chart.gameObject);
		Assert.True(chartAnim["ChartOpen"].enabled && Played(off) == 1 && Played(sfx[1]) == 1);
		Tap(chart.gameObject);
		Tap(doors.gameObject);
		Assert.True(chartAnim["ChartClose"].enabled && benchAnim["DoorOpen"].enabled && Played(on) == 2);
		Tap(doors.gameObject);
		Assert.True(benchAnim["DoorClose"].enabled);
		// After opening and closing both the chart and the doors, the on clip, the off clip and
		// each sfx clip have each played twice.
		Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { Played(on), Played(off), Played(sfx[0]), Played(sfx[1]) });

		Tap(sink.gameObject);
		Assert.True(benchAnim["SinkOn"].enabled && sink.waterParticles.isPlaying && Played(on) == 3);
		// The water loop is running 0.2 seconds after the tap.
		Host.Run(0.2f);
		AudioSource loop = sink.GetComponent<AudioSource>();
		Assert.True(loop.isPlaying && loop.clip == water);
		Host.Run(2f);
		// Around 2.2 seconds in, SinkOff starts while the water particles are still playing.
		Assert.True(benchAnim["SinkOff"].enabled && sink.waterParticles.isPlaying && Played(off) == 3);
		Host.Run(0.6f);
		// By 2.8 seconds both the loop and the particles have stopped.
		Assert.False(loop.isPlaying || sink.waterParticles.isPlaying);

		Tap(soap.gameObject);
		Assert.True(soap.soapBubbles.isPlaying);
		Tap(jar);
		Assert.NotEqual(new Vector3(-2f, 0f, 0f), jar.transform.localPosition);
		Host.Run(1.1f);
		// The tap knocks the jar away from its start, and after 1.1 seconds it is back within 0.2
		// units of it.
		Near(new Vector3(-2f, 0f, 0f), jar.transform.localPosition, 0.2f);
		Tap(dresses[0].gameObject);
		// Tapping dress 4 puts its texture on the shared Doc material.
		Assert.Same(dresses[0].thisMaterial.GetTexture("_ColouringTex"), docMaterial.GetTexture("_ColouringTex"));
		NoErrors();
	}

	[Fact]
	public void RoomScriptsFollowMusicGrowAndSpawn()
	{
		AudioClip step = Clip("Step");
		GameObject doc = Make("Doc");
		doc.AddComponent<DocFootsteps>().footstepClips = new[] { step };
		GameObject flower = Make("Flower");
		Animation flowerAnim = Anim(flower, 0.5f, "Take 001", "FlowerGrowA", "FlowerGrowB", "FlowerGrowC");
		flower.AddComponent<FlowerGrowthAnimator>().startAtZeroScale = true;
		AudioSource music = Make("Music").AddComponent<AudioSource>();
		music.loop = true;
		GameObject jukebox = Make("Jukebox");
		Animation speaker = Anim(jukebox, 1f, "SpeakerLoop");
		jukebox.AddComponent<JukeboxController>().livingRoomMusic = music.clip = Clip("LivingRoomMusic");
		music.Play();
		SkinnedMeshRenderer skin = Make("TigerSkin").AddComponent<SkinnedMeshRenderer>();
		TigerMaterialTweaker tweak = Make("Tweaker").AddComponent<TigerMaterialTweaker>();
		tweak.targetObject = skin.gameObject; tweak.offsX = 0.5f; tweak.scaleY = 2f;
		GameObject plant = Make("Plant");
		Transform mesh = Make("ScaleMesh", plant).transform;
		plant.AddComponent<ScaleSpawnObject>();
		GameObject garden = Make("Garden");
		ButterflySpawner butterflies = Make("Butterflies", garden).AddComponent<ButterflySpawner>();
		butterflies.spawnThis = Host.MakePrefab(new GameObject("Butterfly"));
		// Made inactive so the prefab is assigned before the spawner first runs.
		CatSpawner cats = Make("Cats", null, 1f, 0f, false).AddComponent<CatSpawner>();
		cats.spawnMe = Host.MakePrefab(new GameObject("Cat"));
		cats.gameObject.SetActive(true);
		PlayerPrefs.SetInt("SoapEnabled", 1);
		GameObject soapTool = Make("SoapTool", null, 0f, 0f, false), unlock = Make("Unlock", null, 0f, 0f, false);
		unlock.AddComponent<UnlockSoapTool>().SoapTool = soapTool;
		unlock.SetActive(true);
		// With SoapEnabled set to 1, activating the unlock object shows the soap tool at once.
		Assert.True(soapTool.activeSelf);
		Host.Step(15);
		Near(Vector3.one * 0.05f, mesh.localScale);	// half grown at 0.5 s

		// Animation events and other scripts call these.
		doc.SendMessage("PlayFootstep");
		Assert.Equal(1, Played(step));
		Assert.True(flowerAnim["Take 001"].enabled);	// held on its first frame
		// Each Grow call moves on to the next growth state, and once the last state is reached a
		// further call stays on it.
		foreach (string state in new[] { "FlowerGrowA", "FlowerGrowB", "FlowerGrowC", "FlowerGrowC" }) {
			flower.SendMessage("Grow");
			Assert.True(flowerAnim[state].enabled);
		}
		// The speaker stays still while the living-room music plays and animates only while a
		// different clip is playing.
		Assert.False(speaker["SpeakerLoop"].enabled);
		music.clip = Clip("PartyMusic");
		music.Play();
		Host.Step();
		Assert.True(speaker["SpeakerLoop"].enabled);
		music.Stop();
		Host.Step();
		Assert.False(speaker["SpeakerLoop"].enabled);
		// _ScaleY and _OffsX take the tweaker's settings; _ScaleX stays at 1 and _OffsY at 0.
		Assert.Equal(new[] { 1f, 2f, 0.5f, 0f }, new[] { "_ScaleX", "_ScaleY", "_OffsX", "_OffsY" }.Select(skin.material.GetFloat));
		Host.Run(1f);
		Vector3 grown = mesh.localScale;
		// Timed growth reaches a scale of 0.1 and holds it.
		Near(Vector3.one * 0.1f, grown, 0.01f);
		plant.SendMessage("Grow");
		// Each Grow message adds 0.2 / 30 to every axis, even after the timed growth has finished.
		Near(grown + Vector3.one * 0.2f / 30f, mesh.localScale, 1e-5f);

		cats.gameObject.SetActive(false);
		cats.gameObject.SetActive(true);	// a new cat replaces the old one
		Host.Step();
		// Disabling and re-enabling the spawner leaves exactly one cat, placed at the spawner's
		// position (1, 0, 0).
		Assert.Equal(1, cats.transform.childCount);
		Transform cat = cats.transform.GetChild(0);
		Assert.Equal(new Vector3(1f, 0f, 0f), cat.position);
		Object.Destroy(cats);
		Host.Step();
		// Destroying only the CatSpawner component removes its cat but keeps the Cats object.
		Assert.True(cat == null && GameObject.Find("Cats") != null);
		Host.PressGuiButton("Butterfly");
		Host.Step();
		// The GUI button adds one butterfly beside the spawner, so the garden has two children.
		Assert.Equal(2, garden.transform.childCount);
		butterflies.spawnBasedOnTime = true;
		Host.Run(4.9f);
		Assert.Equal(2, garden.transform.childCount);
		Host.Run(0.2f);
		// With timed spawning on, nothing is added by 4.9 seconds and one butterfly is added by
		// 5.1 seconds.
		Assert.Equal(3, garden.transform.childCount);

		// The first sound outlives a level load and goes once its clip has played.
		GameObject sample = Make("Sample", null, 0f, 0f, false);
		sample.AddComponent<AudioSource>().clip = Clip("Sample", 2f);
		sample.AddComponent<InitialSample>();
		sample.SetActive(true);
		Application.LoadLevel("Room");
		Host.Step();
		// The level load removes the garden, while the sample object carries on playing.
		Assert.True(GameObject.Find("Garden") == null && sample != null);
		Host.Run(2f);
		Assert.True(sample == null);
		NoErrors();
	}

	[Fact]
	public void FingerGesturesTapMovesAndDragCarries()
	{
		MainCamera(10f);
		// A 20 x 20 plane gives taps away from the ball something to hit.
		Box("Plane", 0f, 0f).GetComponent<BoxCollider>().size = new Vector3(20f, 20f, 0.1f);
		GameObject doc = Make("Doc"), drags = Make("Drags");
		foreach (GameObject go in new[] { doc, drags }) go.AddComponent<ScreenRaycaster>().Cameras = new[] { cam };
		doc.AddComponent<TapRecognizer>();
		doc.AddComponent<TapToMove>();
		drags.AddComponent<DragRecognizer>();
		GameObject ball = Box("Ball", 3f, -3f);
		ball.transform.position = new Vector3(3f, -3f, -1f);
		Rigidbody body = ball.AddComponent<Rigidbody>();
		AudioClip bump = Clip("Bump");
		ball.AddComponent<FingerTapAppliesForce>().collisionSFX = new[] { bump };
		Host.Step();

		// A collision straight after start-up plays no sound.
		ball.SendMessage("OnCollisionEnter", new Collision());	// just spawned: silent
		Tap(cam.WorldToScreenPoint(new Vector3(1f, 2f, 0f)));
		Tap(cam.WorldToScreenPoint(new Vector3(0f, 8f, 0f)));	// too far from the middle
		Tap(ball);
		// The doc moves to the first tap's point at z -0.05. The far tap and the tap on the ball
		// do not move it, and the ball tap is logged instead.
		Near(new Vector3(1f, 2f, -0.05f), doc.transform.position);
		Assert.Contains("Tapped on collider: Ball", Host.Log);

		Vector2 from = ScreenOf(ball);
		Host.SetTouch(0, from);
		Host.Step();
		Host.SetTouch(0, from + new Vector2(20f, 0f));
		Host.Step();
		// Once the drag starts, the ball is kinematic and ignores gravity, so only the finger
		// moves it.
		Assert.True(body.isKinematic && !body.useGravity);
		Host.SetTouch(0, cam.WorldToScreenPoint(new Vector3(-2f, 1f, 0f)));
		Host.Step();
		// The ball follows the finger across the view and keeps its own z of -1.
		Near(new Vector3(-2f, 1f, -1f), ball.transform.position);
		body.velocity = Vector3.one;
		Host.EndTouch(0);
		Host.Step();
		// Releasing restores gravity and physics and clears the velocity set just before, so the
		// ball does not fly off.
		Assert.True(!body.isKinematic && body.useGravity && body.velocity == Vector3.zero);
		Host.Run(0.2f);
		ball.SendMessage("OnCollisionEnter", new Collision());
		// After 0.2 seconds, collisions play the bump clip.
		Assert.Equal(1, Played(bump));
		NoErrors();
	}

	[Fact]
	public void TigerTurnsAtMostFiveDegreesAFrame()
	{
		GameObject tiger = Make("Tiger");
		Anim(tiger, 1f, "Walk", "Eat");
		TigerController walk = tiger.AddComponent<TigerController>();
		walk.oasisPosition = new Vector3(0f, 0f, -3f);
		walk.goFindOasis = true;
		// maxTurnPerSecond is not used: the turn is five degrees a frame whatever the frame time.
		foreach (float frame in new[] { 1f / 30f, 0.2f }) {
			Host.FrameTime = frame;
			Quaternion before = tiger.transform.rotation;
			Host.Step();
			Assert.Equal(5f, Quaternion.Angle(before, tiger.transform.rotation), 2);
		}
		walk.oasisPosition = tiger.transform.position + tiger.transform.forward * 0.9f;
		Vector3 at = tiger.transform.position;
		Host.Step();
		// With the oasis 0.9 units ahead, the tiger stops moving and switches to its Eat
		// animation.
		Assert.Equal(at, tiger.transform.position);
		Assert.True(tiger.GetComponent<Animation>()["Eat"].enabled);
	}
}
