using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Painting with a finger, undo, clear, zoom and pan.
public class PaintingTests
{
	// The stroke space of a screen point, y -1..1 over the canvas height (checked in the first test).
	static Vector2 UV(float x, float y)
	{
		Vector2 uv;
		Assert.True(FingerPainting.instance.ScreenToUVSpace(new Vector2(x, y), out uv));
		return uv;
	}

	static BrushStroke Newest() { return BrushStroke.activeBrushStrokes.Last(); }
	static Mesh MeshOf(BrushStroke s) { return s.GetComponent<MeshFilter>().mesh; }
	static int Quads(BrushStroke s) { return MeshOf(s).triangles.Length / 6; }
	static Vector2 Centre(BrushStroke s, int quad) { Vector3[] v = MeshOf(s).vertices; return (v[4 * quad] + v[4 * quad + 1]) / 2f; }
	static float Width(BrushStroke s, int quad) { Vector3[] v = MeshOf(s).vertices; return v[4 * quad + 1].x - v[4 * quad].x; }

	static Texture2D Solid(Color colour)
	{
		Texture2D t = new Texture2D(4, 4);
		t.SetPixels(Enumerable.Repeat(colour, 16).ToArray());
		return t;
	}

	static Color Pixel(RenderTexture rt)
	{
		RenderTexture.active = rt;
		Texture2D t = new Texture2D(1, 1);
		t.ReadPixels(new Rect(rt.width / 2, rt.height / 2, 1, 1), 0, 0);
		RenderTexture.active = null;
		return t.GetPixel(0, 0);
	}

	static void AssertNear(Vector2 expected, Vector2 actual)
	{
		Assert.True(Vector2.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void FingerPaintsStrokesAndDotsThatBakeInOrder()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		RenderTexture layer = scene.colouringManager.strokeRenderTextureStatic;
		Graphics.Blit(Solid(Color.blue), layer);
		Assert.False(scene.colouringManager.isModified);
		// The canvas centre is the stroke space's origin, and its top edge is y = 1.
		Vector2 centre = scene.uiCamera.WorldToScreenPoint(scene.fingerPainting.transform.position);
		float halfHeight = scene.fingerPainting.GetComponent<Collider>().bounds.size.y / 2f * Screen.height / 2f;
		AssertNear(Vector2.zero, UV(centre.x, centre.y));
		AssertNear(new Vector2(0.5f, 0.9f), UV(centre.x + halfHeight / 2f, centre.y + 0.9f * halfHeight));

		Program.Perform("drag 200 700 500 900");
		BrushStroke stroke = Newest();
		Assert.Same(scene.colouringManager.strokeCamera.transform, stroke.transform.parent);
		Assert.Equal(0.02f, Width(stroke, 0), 5);
		Assert.Equal(new Color32(255, 0, 0, 255), MeshOf(stroke).colors32[0]);
		AssertNear(UV(500, 900), Centre(stroke, Quads(stroke) - 1));
		Assert.True(scene.colouringManager.isModified);
		Assert.Equal(1, Host.SoundsPlayed.Count(c => c.name == "BrushScribble"));

		Program.Perform("tap 384 900");
		BrushStroke dot = Newest();
		Assert.Equal(1, Quads(dot));
		AssertNear(UV(384, 900), Centre(dot, 0));
		int strokes = BrushStroke.activeBrushStrokes.Count;
		Program.Perform("tap 384 60");
		Assert.Equal(strokes, BrushStroke.activeBrushStrokes.Count);
		Assert.Contains(Host.Log, l => l.StartsWith("This click was not on the fingerpainting canvas. It his: ToolBar"));

		// A second later the finished strokes are drawn onto the static layer, oldest first, after the undo image is cached.
		Mesh first = MeshOf(stroke), second = MeshOf(dot);
		Host.Run(1.5f);
		Assert.Empty(BrushStroke.activeBrushStrokes);
		Assert.True(stroke == null && dot == null);
		Assert.True(Host.DrawnMeshes.IndexOf(first) < Host.DrawnMeshes.IndexOf(second));
		Assert.Equal(Color.blue, Pixel(scene.colouringManager.undoRenderTexture));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error:"));
	}

	[Fact]
	public void TouchesOffTheCanvasPaintNothing()
	{
		// On a narrower screen the canvas, fitted to the width, leaves a strip at the top, where only
		// the trigger box of the visible area is.
		Host.SetScreen(640, 1386);
		try {
			SceneBuilder scene = StartupTests.OpenFreePage();
			Program.Perform("tap 320 1380");
			Program.Perform("drag 100 1380 500 1383");
			Assert.Empty(BrushStroke.activeBrushStrokes);
			Assert.False(scene.colouringManager.isModified);
		} finally {
			Host.SetScreen(768, 1366);
		}
	}

	[Fact]
	public void PointsFollowTheSpacingTimesTheSizeScale()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		// Ten moves of 30 pixels: 0.0439 each, so four points a move at spacing 0.01, eight at half the size.
		Program.Perform("drag 200 700 500 700");
		Assert.Equal(40, Quads(Newest()));
		scene.fingerPainting.currentBrushSizeScale = 0.5f;
		Program.Perform("drag 200 700 500 700");
		Assert.Equal(80, Quads(Newest()));
		Assert.Equal(0.01f, Width(Newest(), 0), 5);
	}

	[Fact]
	public void SymmetrySplatterAndKaleidoscopeAddTheirPoints()
	{
		StartupTests.OpenFreePage();
		Program.Perform("tap 300 1000");
		Assert.Equal(1, Quads(Newest()));
		// Symmetry: the touched point and nine copies turned in steps of 36 degrees about the picture's centre (0, 0).
		Program.Perform("click Symmetry");
		Program.Perform("tap 300 1000");
		BrushStroke mirrored = Newest();
		Assert.Equal(10, Quads(mirrored));
		Vector2 centre = Vector2.zero;
		float radius = Vector2.Distance(UV(300, 1000), centre);
		for (int i = 0; i < 10; i++) {
			Assert.Equal(radius, Vector2.Distance(Centre(mirrored, i), centre), 4);
		}
		Program.Perform("click Symmetry");

		// Splatter: splatterRate points on every move and on the release.
		Program.Perform("click SplatterBrush");
		Program.Perform("drag 200 600 300 600");
		Assert.Equal(6 * 11, Quads(Newest()));

		// Kaleidoscope: each point and nine copies about the stroke's start, shading toward the secondary colour.
		Program.Perform("click KaleidoscopeBrush");
		Program.Perform("drag 300 800 400 800");
		BrushStroke kaleidoscope = Newest();
		Assert.Equal(10 * 10, Quads(kaleidoscope));
		Color32[] colours = MeshOf(kaleidoscope).colors32;
		Assert.Equal(new Color32(255, 0, 0, 255), colours[0]);
		for (int k = 1; k < 10; k++) {
			Assert.True(colours[4 * k].g > colours[4 * k - 4].g);
			Assert.Equal(Vector2.Distance(Centre(kaleidoscope, 0), UV(300, 800)), Vector2.Distance(Centre(kaleidoscope, k), UV(300, 800)), 4);
		}
	}

	[Fact]
	public void LockToLinesReadsTheRegionAlphaAtTheTouch()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		Texture2D regions = new Texture2D(4, 4);
		for (int y = 0; y < 4; y++) {
			for (int x = 0; x < 4; x++) {
				regions.SetPixel(x, y, new Color(1f, 1f, 1f, (x * 4 + y + 1) / 20f));
			}
		}
		scene.fingerPainting.regionMapSourceTex = regions;
		Program.Perform("click CrayonBrush");
		// A quarter in from the corners: pixels (0, 0) and (2, 2) of the 4 x 4 map.
		Program.Perform("tap 192 341");
		Assert.Equal(0.05f, Newest().material.GetFloat("_AlphaRefVal"), 2);
		Assert.Same(regions, Newest().material.GetTexture("_AlphaRegionMaskTex"));
		Program.Perform("tap 576 1025");
		Assert.Equal(0.55f, Newest().material.GetFloat("_AlphaRefVal"), 2);

		// Unlocked, by the brush or by the setting: reference 1 against a white mask.
		scene.fingerPainting.globalLockToLines = false;
		Program.Perform("tap 192 341");
		Assert.Equal(1f, Newest().material.GetFloat("_AlphaRefVal"));
		Assert.Same(scene.colouringManager.whiteTexture, Newest().material.GetTexture("_AlphaRegionMaskTex"));
	}

	[Fact]
	public void GradientWatercolourEraserAndBrushClips()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		Program.Perform("click GradientBrush");
		Program.Perform("drag 200 700 500 700");
		Color32[] colours = MeshOf(Newest()).colors32;
		int last = 4 * Quads(Newest()) - 1;
		Assert.True(colours[0].g < 10 && colours[last].g > 200, "red on the left, yellow on the right");

		Program.Perform("click WatercolourBrush");
		Program.Perform("drag 200 700 500 700");
		BrushStroke water = Newest();
		Assert.InRange(Width(water, Quads(water) - 1), 0.024f, 0.03f);
		Host.Run(0.8f);
		Assert.Equal(0.06f, Width(water, 0), 3);

		Program.Perform("click EraserBrush");
		Program.Perform("drag 200 700 500 700");
		Assert.Same(scene.fingerPainting.brushShaderEraser, Newest().material.shader);

		// A half-second clip plays three times over a drag of 40 frames.
		int played = Host.SoundsPlayed.Count;
		Host.Run(1f);
		for (int i = 0; i <= 40; i++) {
			Host.SetTouch(0, new Vector2(100f + 10f * i, 700f));
			Host.Step();
		}
		Host.EndTouch(0);
		Host.Step();
		Assert.Equal(3, Host.SoundsPlayed.Skip(played).Count(c => c.name == "BrushScribble"));
	}

	[Fact]
	public void ParticleBrushesAndGlueThatBecomesGlitter()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		Program.Perform("click SparkleBrush");
		Program.Perform("drag 200 400 300 400");
		BrushStroke sparkles = Newest();
		Assert.Equal(Quads(sparkles), sparkles.transform.childCount);
		Assert.Contains(Host.SoundsPlayed, c => c.name == "Sparkle");
		Host.Run(2f);
		Assert.True(sparkles == null);

		Program.Perform("click GlitterGlueBrush");
		Program.Perform("drag 200 300 500 300");
		BrushStroke glue = BrushStroke.activeBrushStrokes[0], glitter = Newest();
		Assert.Equal("Stroke_GluePaint_1", glue.name);
		Assert.Same(scene.colouringManager.strokeCameraDoNotClear.transform, glitter.transform.parent);
		ParticlePlayground.PlaygroundParticlesC particles = UnityEngine.Object.FindObjectOfType<ParticlePlayground.PlaygroundParticlesC>();
		int count = particles.particleCount;
		Assert.Equal(glue.transform.GetChild(0).GetComponent<MeshFilter>().mesh.vertexCount, count);

		// A later stroke waits for the glue to go first.
		Program.Perform("click DefaultBrush");
		Program.Perform("drag 200 700 500 700");
		BrushStroke later = Newest();

		// Each particle that dies is a quad where it was emitted, on the trail; the trail fades out.
		Host.Run(1.2f);
		Assert.Equal(count, Quads(glitter));
		Assert.InRange(Centre(glitter, 0).y, UV(384, 300).y - 0.02f, UV(384, 300).y + 0.02f);
		Assert.False(glue.GetComponent<MeshRenderer>().enabled);
		Assert.All(MeshOf(glue).colors32, c => Assert.Equal(0, c.a));
		Assert.True(later != null);
		Host.Run(20f);
		Assert.True(glue == null && glitter == null && later == null);
	}

	[Fact]
	public void UndoSwapsTheLayerAndClearEmptiesIt()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		RenderTexture layer = scene.colouringManager.strokeRenderTextureStatic, undo = scene.colouringManager.undoRenderTexture;
		Graphics.Blit(Solid(Color.blue), layer);
		Program.Perform("drag 200 700 500 900");
		Host.Run(1.5f);
		// What the renderer would draw: the stroke, in red.
		Graphics.Blit(Solid(Color.red), layer);
		Program.Perform("click UndoButton");
		Assert.Equal(Color.blue, Pixel(layer));
		Assert.Equal(Color.red, Pixel(undo));
		Program.Perform("click UndoButton");
		Assert.Equal(Color.red, Pixel(layer));

		Program.Perform("drag 200 700 500 900");
		Program.Perform("click ClearButton");
		Assert.Empty(BrushStroke.activeBrushStrokes);
		Assert.Equal(0, scene.colouringManager.strokeCamera.transform.childCount);
		Assert.Equal(new Color(0, 0, 0, 0), Pixel(layer));
	}

	[Fact]
	public void PinchZoomsWithinOneToThreeAndPanKeepsTheCanvasCovering()
	{
		SceneBuilder scene = StartupTests.OpenFreePage();
		Transform pan = scene.fingerPainting.transform.parent, zoom = pan.parent;
		// Each pixel of pinch is 1/750 of zoom.
		Program.Perform("pinch 384 700 100 700");
		Assert.Equal(1.8f, zoom.localScale.x, 3);
		Program.Perform("pinch 384 700 100 700");
		Program.Perform("pinch 384 700 100 700");
		Assert.Equal(new Vector3(3f, 3f, 1f), zoom.localScale);
		for (int i = 0; i < 4; i++) {
			Program.Perform("pinch 384 700 700 100");
		}
		Assert.Equal(Vector3.one, zoom.localScale);

		// Unzoomed, a pan springs back; zoomed, it moves the canvas only as far as it still covers
		// the view above the tool bar.
		Program.Perform("pan 384 700 200 900");
		Assert.True(pan.localPosition.magnitude < 1f);
		Program.Perform("pinch 384 700 100 700");
		Program.Perform("pan 384 700 384 1300");
		Assert.True(pan.localPosition.y > 100f);
		Bounds band = scene.fingerPainting.GetComponentInChildren<BoxCollider>().bounds;
		Assert.Equal(scene.fingerPainting.toolBarCollider.bounds.max.y, band.min.y, 3);
		Assert.True(band.max.y > 1f);
		Program.Perform("pinch 384 700 700 100");

		// A second finger ends the stroke in progress.
		Host.SetTouch(0, new Vector2(200f, 700f));
		Host.Step();
		Host.SetTouch(0, new Vector2(300f, 700f));
		Host.Step();
		BrushStroke stroke = Newest();
		Host.SetTouch(1, new Vector2(500f, 700f));
		Host.Step();
		int quads = Quads(stroke);
		Assert.Contains("Ending stroke" + stroke.name, Host.Log);
		Host.SetTouch(0, new Vector2(300f, 900f));
		Host.Step();
		Assert.Equal(quads, Quads(stroke));
		Host.EndTouch(0);
		Host.EndTouch(1);
		Host.Step();
	}
}
