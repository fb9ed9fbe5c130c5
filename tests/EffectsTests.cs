// Effects, camera and layout helpers, each in a scene that gives it what it reads.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Three scene tests, each building its objects with Make and the Add helper, advancing time with
/// Host.Step or Host.Run, then asserting on what the components did and ending with a NoErrors
/// check.
/// </summary>
public class EffectsTests : SmallScene
{
	/// <summary>
	/// Creates the named object, under parent when one is given, and returns the component it adds,
	/// so the caller can set fields on it in the same statement.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component { return Make(name, parent).AddComponent<T>(); }

	/// <summary>
	/// One triangle over the first three vertices; any further vertex stays in the mesh but outside
	/// the triangle, as in the cloud's four-vertex mesh.
	/// </summary>
	static Mesh Mesh(params Vector3[] vertices) { return new Mesh { vertices = vertices, triangles = new[] { 0, 1, 2 } }; }

	[Fact]
	public void EffectsSpinMoveFlipAndExpire()
	{
		// Two one-second, non-looping bursts that differ only in OnlyDeactivate: the first is
		// expected to be destroyed when done, the second only switched off.
		ParticleSystem[] bursts = new ParticleSystem[2];
		for (int i = 0; i < 2; i++) {
			// Each burst is built inactive and switched on only after its playback settings and
			// its auto-destruct component are in place.
			bursts[i] = Make("Burst" + i, null, 0f, 0f, false).AddComponent<ParticleSystem>();
			// The chained assignment sets both duration and start lifetime to 1, so the last
			// particle can live until about two seconds after the start.
			bursts[i].loop = false; bursts[i].duration = bursts[i].startLifetime = 1f;
			bursts[i].gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = i == 1;
			bursts[i].gameObject.SetActive(true);
		}
		// Both turn at 45° a second about y and are read back after the thirty steps below.
		Transform spin = Add<CFX_AutoRotate>("Spin").transform, rotator = Add<SimpleRotator>("Rotator").transform;
		spin.GetComponent<CFX_AutoRotate>().rotation = rotator.GetComponent<SimpleRotator>().rotationPerSecond = new Vector3(0f, 45f, 0f);
		// Empty starts with no children and is expected gone after the first three steps, while
		// Sparks keeps its Spark child until that child is destroyed.
		Add<CFX_AutodestructWhenNoChildren>("Empty");
		GameObject sparks = Add<CFX_AutodestructWhenNoChildren>("Sparks").gameObject, spark = Make("Spark", sparks);
		// RandomDir is later checked to have turned about y alone; Shot, with gravity on, is
		// checked for its height and forward travel.
		Transform randomDir = Add<CFX_Demo_RandomDir>("RandomDir").transform, shot = Add<CFX_Demo_RandomDirectionTranslate>("Shot").transform;
		shot.GetComponent<CFX_Demo_RandomDirectionTranslate>().gravity = true;
		CFX_Demo_RotateCamera orbit = Add<CFX_Demo_RotateCamera>("Orbit");
		// The orbit starts 10 units behind the centre object, which sits at the origin.
		orbit.transform.position = new Vector3(0f, 0f, -10f);
		orbit.rotationCenter = Make("Centre").transform;
		CFX_InspectorHelp help = Add<CFX_InspectorHelp>("Help");
		// Locked starts true; the Unlock message sent later must clear it.
		help.Locked = true;
		// Fx stays inactive while its Smoke child and its component are added, so whatever that
		// component does on activation happens within the SetActive call, which the assertion
		// right after it relies on.
		GameObject fx = Make("Fx", null, 0f, 0f, false);
		ParticleSystem smoke = Make("Smoke", fx).AddComponent<ParticleSystem>();
		smoke.playOnAwake = false;
		fx.AddComponent<CFX_ShurikenThreadFix>();
		fx.SetActive(true);
		// Right after activation emission is off; a few frames later it is back on and the smoke
		// is playing, even though playOnAwake was false.
		Assert.False(smoke.enableEmission);
		// The gear gets the roundabout as its target and is expected to end up turned the other
		// way.
		Transform roundabout = Add<RoundaboutRotate>("Roundabout").transform, gear = Add<RotateGearOpposite>("Gear").transform;
		gear.GetComponent<RotateGearOpposite>().target = roundabout;
		TextureFlipBook book = Add<TextureFlipBook>("Book");
		book.gameObject.AddComponent<MeshRenderer>();
		// The array order is f2, f0, f1, so array index 1 holds f0; the expected f1 is index 1
		// only in name order.
		book.textures = new[] { new Texture2D(2, 2) { name = "f2" }, new Texture2D(2, 2) { name = "f0" }, new Texture2D(2, 2) { name = "f1" } };
		ParticleSystem cloud = Make("Cloud", null, 0f, 0f, false).AddComponent<ParticleSystem>();
		// The two meshes have three and four vertices, matching the cloud's particle counts
		// checked later: four first, three after one mouse press.
		cloud.gameObject.AddComponent<ParticleMeshSwap>().meshes = new[] { Mesh(Vector3.zero, Vector3.up, Vector3.right), Mesh(Vector3.zero, Vector3.up, Vector3.right, Vector3.one) };
		cloud.gameObject.SetActive(true);

		// Unlock is reached by name through SendMessage, so it need not be public; the result is
		// checked after the steps.
		help.SendMessage("Unlock");	// its context menu
		// Frame 1.5 means three steps span 0.1 s, so a step is 1/30 s, which the angle checks
		// after thirty steps also fit.
		Host.Step(3);	// frame 1.5 at 15 a second: the second texture by name
		Assert.Equal("f1", book.GetComponent<Renderer>().material.mainTexture.name);
		Assert.True(smoke.enableEmission && smoke.isPlaying && !help.Locked);
		// Comparing with null uses Unity's overloaded equality, so a destroyed object reads as
		// null even while the C# reference is still held.
		Assert.True(GameObject.Find("Empty") == null && sparks != null);
		// Euler angles come back in [0, 360), so a sum of zero means x and z are both zero and any
		// random turn was about y alone.
		Assert.Equal(0f, randomDir.eulerAngles.x + randomDir.eulerAngles.z);
		Assert.Equal(4, cloud.particleCount);
		// A press at the screen origin, taking effect within the next step.
		Host.SetMouse(Vector2.zero, true);
		Host.Step();
		Assert.Equal(3, cloud.particleCount);
		// With its last child destroyed, Sparks is expected to remove itself within the following
		// 26 steps.
		Object.Destroy(spark);
		Host.Step(26);
		Assert.True(sparks == null);
		// Thirty steps have run since the start (3 + 1 + 26), one second at 1/30 s: 45° a second
		// gives 45 for both spinners, the roundabout reaches 100, and the gear 260, which is −100
		// wrapped into [0, 360). Rounding to two places absorbs float noise.
		Assert.Equal(new[] { 45f, 45f, 100f, 260f }, new[] { spin.eulerAngles.y, rotator.eulerAngles.y, roundabout.eulerAngles.z, gear.eulerAngles.z }.Select(a => (float)System.Math.Round(a, 2)));
		// The height is checked to two decimal places, the forward travel only against a range.
		Assert.Equal(-9.81f, shot.position.y, 2);
		Assert.InRange(shot.position.z, 0.1f, 30f);
		// (−5, 0, −8.66) is the start point (0, 0, −10) turned 30° about y round the origin: x =
		// −10·sin 30°, z = −10·cos 30°, so the orbit covered 30° in the second.
		Near(new Vector3(-5f, 0f, -8.66f), orbit.transform.position, 0.01f);
		// At about 1.9 s both bursts, with a second of emission and a second of particle lifetime,
		// are still there.
		Host.Run(0.9f);
		Assert.True(bursts[0] != null && bursts[1].gameObject.activeSelf);
		// By about 2.5 s the first is destroyed and the second only deactivated, matching their
		// OnlyDeactivate settings.
		Host.Run(0.6f);
		Assert.True(bursts[0] == null && !bursts[1].gameObject.activeSelf);
		NoErrors();
	}

	[Fact]
	public void CameraHelpersFollowScreenUIAndDevices()
	{
		// With this as the only camera, the clear-mode component is expected to pick SolidColor;
		// once other cameras exist the same camera reads Depth.
		Camera only = Add<Camera>("Only");
		only.gameObject.AddComponent<SelectCameraClearMode>();
		Host.Step();
		Assert.Equal(CameraClearFlags.SolidColor, only.clearFlags);

		// The toolbar is activated only after its UI camera is set, so its scale is worked out
		// with that camera already in place.
		GameObject toolbar = Make("Toolbar", null, 0f, 0f, false);
		toolbar.AddComponent<CSToolBarScale>().uiCamera = Add<Camera>("UICamera").gameObject.AddComponent<UICamera>();
		toolbar.SetActive(true);
		// 768 / 1366 = 0.5622, and 0.5622 / 0.75 = 0.7496, the scale on each axis.
		Near(Vector3.one * 0.7496f, toolbar.transform.localScale);	// 768:1366 is narrower than 3:4
		// The root's scale of 2/1366 feeds the UI camera's orthographic size, expected as 1024
		// times it, about 1.4993.
		Make("UI Root (2D) Portrait").transform.localScale = Vector3.one * (2f / 1366f);
		Camera ui = Add<Camera>("UICam"), tiny = Add<Camera>("Tiny"), mirror = Add<Camera>("Mirror");
		ui.gameObject.AddComponent<ScaleCameraToUI>();
		tiny.gameObject.AddComponent<SetCameraFov>();
		// The mirror camera's pre-render message sets the host's GL back-face flag, and a full
		// Render is expected to clear it again.
		mirror.gameObject.AddComponent<InvertCullModeOnCamera>();
		// Raw sits at x = 10, turned 90° about y; after 3 s the damped camera is expected within
		// 0.1 of its position and at its heading.
		Transform raw = Make("Raw", null, 10f, 0f).transform, damped = Add<DampedCamera>("Damped").transform;
		damped.GetComponent<DampedCamera>().rawCamera = raw;
		raw.eulerAngles = new Vector3(0f, 90f, 0f);
		// Order matters: WebCam is added while the host still reports devices and survives,
		// NoWebCam after the list is emptied, and it is gone without any step.
		Add<DestroyCameraIfNotAvailable>("WebCam");
		Host.WebCamDevices = new WebCamDevice[0];
		Add<DestroyCameraIfNotAvailable>("NoWebCam");
		Assert.True(GameObject.Find("NoWebCam") == null && GameObject.Find("WebCam") != null);
		GameObject maya = Make("Maya"), mount169 = Make("Mount169");
		Add<Camera>("MayaCam", maya);
		// 2400 / 1080 ≈ 2.22 is above 16 / 9 ≈ 1.78, so the third root and the third field of
		// view, 30, are expected.
		Host.SetScreen(2400, 1080);	// wider than 16:9: the widest mount
		SelectCameraNodeFromAspect select = Add<SelectCameraNodeFromAspect>("Select");
		// Roots and fields of view are matched by index.
		select.mayaCamera = maya; select.mayaCameraRoots = new[] { Make("Mount43"), Make("Mount32"), mount169 }; select.fovs = new[] { 40f, 35f, 30f };
		Add<RepositionMoon>("Moon").delta = Vector3.up;
		Host.Step();
		// After one step the selector component reads null and the camera object has been moved
		// under the chosen mount.
		Assert.True(select == null && maya.transform.parent == mount169.transform);
		Assert.Equal(30f, maya.GetComponentInChildren<Camera>().fieldOfView);
		Assert.Equal(Vector3.up, GameObject.Find("Moon").transform.position);
		Assert.Equal(CameraClearFlags.Depth, only.clearFlags);
		Assert.Equal(1024f * 2f / 1366f, ui.orthographicSize, 4);
		Assert.Equal(0.02f, tiny.fieldOfView);
		mirror.SendMessage("OnPreRender");
		Assert.True(Host.GLRevertBackfacing);
		mirror.Render();
		Assert.False(Host.GLRevertBackfacing);
		Host.Run(3f);
		Near(raw.position, damped.position, 0.1f);
		Assert.Equal(90f, damped.eulerAngles.y, 0);

		// A mesh in front of a camera is visible from it, behind it is not; the camera's stand-in cube is hidden.
		Renderer box = Add<MeshRenderer>("Box");
		box.gameObject.AddComponent<MeshFilter>().sharedMesh = Mesh(Vector3.zero, Vector3.up, Vector3.right);
		box.transform.position = new Vector3(0f, 0f, 5f);
		// The camera sits at the origin facing +z, so z = 5 is in front and z = −5 behind; the
		// check needs no step.
		Assert.True(box.IsVisibleFrom(only));
		box.transform.position = new Vector3(0f, 0f, -5f);
		Assert.False(box.IsVisibleFrom(only));
		Renderer cube = Add<MeshRenderer>("CameraCube", only.gameObject), pCube = Add<MeshRenderer>("pCube1", only.gameObject);
		// The two children differ only in name: CameraCube is switched off while pCube1 keeps
		// rendering.
		only.transform.HideChildCameraTransformNulls();
		Assert.True(!cube.enabled && pCube.enabled);
		NoErrors();
	}

	[Fact]
	public void LayoutMeshAndPlatformHelpers()
	{
		// Bar's x and y are expected to become 40 while its z of 3 is kept; Item, 0.1 along x, is
		// expected at scale 0.9.
		Transform bar = Add<LateResizeScrollBar>("Bar").transform, item = Add<ResizeScrollItem>("Item").transform;
		bar.localScale = new Vector3(1f, 2f, 3f);
		item.position = new Vector3(0.1f, 0f, 0f);
		// Skinned is built inactive so the UV component first runs once the mesh filter and
		// skinned renderer are both present.
		GameObject skinned = Make("Skinned", null, 0f, 0f, false);
		// Vertex 2, at (0, 0.5, 0.5), is the one whose generated UV is checked, about (0.75,
		// 0.53).
		Mesh shared = Mesh(Vector3.zero, new Vector3(0f, 2f, 1f), new Vector3(0f, 0.5f, 0.5f));
		skinned.AddComponent<MeshFilter>().sharedMesh = shared;
		SkinnedMeshRenderer skin = skinned.AddComponent<SkinnedMeshRenderer>();
		skinned.AddComponent<ObjectLinearMeshUVs>();
		skinned.SetActive(true);
		MeshFilter garland = Add<MeshFilter>("Garland"), copy = Add<MeshFilter>("GarlandCopy");
		garland.sharedMesh = Mesh(Vector3.zero, Vector3.up, Vector3.right);
		// Only the source has second UVs; the copy's are expected to equal them after a step.
		garland.sharedMesh.uv2 = new[] { Vector2.zero, Vector2.up, Vector2.one };
		UpdateGarlandUV garlandUV = Add<UpdateGarlandUV>("GarlandUV");
		garlandUV.source = garland; garlandUV.duplicates = new[] { copy };
		// The substitute on Body is expected to hand its child Arm the replacement mesh itself,
		// the same instance.
		SkinnedMeshSubstitute body = Add<SkinnedMeshSubstitute>("Body");
		body.replacementMesh = shared;
		SkinnedMeshRenderer arm = Add<SkinnedMeshRenderer>("Arm", body.gameObject);
		// Hips carries the bone debug component with a child Spine one unit up; only the no-error
		// check covers it.
		Make("Spine", Add<BoneDebug>("Hips").gameObject, 0f, 1f);
		UISpriteAnimation blink = Add<UISpriteAnimation>("Eye", Make("Panel"));
		blink.transform.parent.gameObject.AddComponent<UIPanel>();
		// Three sprites at 10 frames a second without looping; the enable component watches frame
		// index 1, "half".
		blink.spriteNames = new[] { "open", "half", "shut" }; blink.framesPerSecond = 10; blink.loop = false;
		UISprite eye = blink.gameObject.AddComponent<UISprite>();
		EnableBasedOnSpriteAnimation showHalf = blink.gameObject.AddComponent<EnableBasedOnSpriteAnimation>();
		showHalf.anim = blink; showHalf.frameIdx = 1;
		GameObject hidden = Make("Hidden", null, 0f, 0f, false);
		Add<EnableOnStart>("Enabler").enableMe = hidden;
		// IOSOnly and this first MacOnly are expected destroyed on the platform the host starts
		// with; a second MacOnly added under OSXPlayer survives.
		Add<DestroyOnBuildType>("IOSOnly");
		UIGrid grid = Add<UIGrid>("Grid");
		grid.cellWidth = 100f;
		// A, B and C would take cells at 0, 100 and 200; C at 100 means it moved into B's place.
		Make("A", grid.gameObject); Add<DestroyOnHidden>("B", grid.gameObject); Transform c = Make("C", grid.gameObject).transform;
		UIPanel dependent = Add<UIPanel>("Dependent");
		DisableDependentPanelsWhenDisabled owner = Add<DisableDependentPanelsWhenDisabled>("Owner");
		// The list holds a null besides the one panel; disabling the owner still switches the
		// panel off, and no error is expected.
		owner.dependentPanels = new[] { dependent, null };
		EasyJoystick joystick = Add<EasyJoystick>("Joystick");
		// The horizontal axis of 0.5 set on the host is expected as the joystick's x, with y at 0.
		Add<ManualControl>("Manual").Joystick = joystick;
		Host.SetAxis("Horizontal", 0.5f);
		// This component is checked only through the GUI label it draws, reporting 3 + 10 = 13.
		Add<CallNativeCode>("Native");
		Add<DestroyObjectExceptOnMac>("MacOnly");
		Host.Step();

		Assert.Equal(new Vector3(40f, 40f, 3f), bar.localScale);
		Near(Vector3.one * 0.9f, item.localScale);
		Assert.Same(skinned.GetComponent<MeshFilter>().sharedMesh, skin.sharedMesh);
		Near(new Vector2(0.75f, 0.53f), skin.sharedMesh.uv[2]);
		Assert.Equal(garland.sharedMesh.uv2, copy.sharedMesh.uv2);
		Assert.Same(shared, arm.sharedMesh);
		Assert.True(hidden.activeSelf && GameObject.Find("IOSOnly") == null && GameObject.Find("MacOnly") == null);
		Assert.Equal(100f, c.localPosition.x);	// B hid itself and the grid closed the gap
		Assert.Equal(new Vector2(0.5f, 0f), joystick.JoystickAxis);
		Assert.Contains("adding 3 and 10 in native code equals 13", Host.GuiLabels);
		// After one step the animation is on frame 0, so the eye is off; three steps on it is on
		// frame 1 and shown; three more and, past frame 1 without looping, it is off again.
		Assert.False(eye.enabled);
		Host.Step(3);
		Assert.True(eye.enabled);
		Host.Step(3);
		Assert.False(eye.enabled);
		// Disabling the owner takes effect at once, with no step.
		owner.enabled = false;
		Assert.False(dependent.gameObject.activeSelf);

		// On OSXEditor the mute component is expected to set the global listener volume to 0.
		Host.Platform = RuntimePlatform.OSXEditor;
		Add<DisableAllAudio>("Mute");
		Host.Step();
		Assert.Equal(0f, AudioListener.volume);
		Host.Platform = RuntimePlatform.OSXPlayer;
		Add<DestroyObjectExceptOnMac>("MacOnly");
		Host.Step();
		Assert.NotNull(GameObject.Find("MacOnly"));

		// The high resolution atlas textures are for iOS devices with more than 512 MB.
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// The texture is registered under the same name the switcher is given.
		Texture2D hires = new Texture2D(2, 2) { name = "AtlasHD" };
		Host.RegisterResource("AtlasHD", hires);
		UIAtlas atlas = Add<UIAtlas>("Atlas");
		atlas.spriteMaterial = Mat();
		// The switcher is activated only once its atlases and names are set; the atlas change is
		// seen without any step.
		GameObject switcher = Make("Switcher", null, 0f, 0f, false);
		HiresAtlasTextureSwitcher hi = switcher.AddComponent<HiresAtlasTextureSwitcher>();
		hi.targetAtlases = new[] { atlas }; hi.hiresTexureNames = new[] { "AtlasHD" };
		switcher.SetActive(true);
		Assert.True(atlas.spriteMaterial.mainTexture == hires && atlas.pixelSize == 0.5f);
		NoErrors();
	}
}
