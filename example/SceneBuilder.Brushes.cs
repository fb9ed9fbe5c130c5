// The example's scene builder, brushes part: what finger painting needs beyond the base canvas --
// the special brush buttons, their particle prefabs, the brush sounds, undo and clear.
using System.Reflection;
using ParticlePlayground;
using UnityEngine;

public partial class SceneBuilder
{
	public UIButton undoButton, clearButton;

	partial void BuildBrushes()
	{
		// The strokes' statics start afresh, as in a new process.
		BrushStroke.activeBrushStrokes.Clear();
		BrushStroke.currentStrokeCount = 0;
		// The stroke cameras undo the UI root's scale (2 / 1366), so stroke space is world space and
		// glitter particles, emitted at world positions, land on their glue.
		foreach (string cam in new[] { "StrokeCamera", "StrokeCameraDoNotClear" }) {
			uiRoot.transform.Find(cam).localScale = Vector3.one * (1366f / 2f);
		}
		typeof(FingerPainting).GetField("undoClearMaterial", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(fingerPainting, new Material(Shader.Find("UndoClear")));
		fingerPainting.brushClips = new AudioClip[] { Clip("BrushScribble", 0.5f) };
		fingerPainting.symmetryTutorialMovie = "SymmetryTutorial.mp4";
		fingerPainting.extraGlueParticles.gameObject.AddComponent<MeshRenderer>();
		// The free page is symmetrical, so its symmetry checkbox shows.
		colouringManager.transform.Find(PropertyGroup + "_01").GetComponent<ColouringInfoData>().data.isSymmetrical = true;

		GameObject toolBar = paintingPanel.transform.Find("ToolBar").gameObject;
		BrushButton(toolBar, "SplatterBrush", 1).Brush.randomRange = 0.03f;
		BrushButton(toolBar, "KaleidoscopeBrush", 1).Brush.isKaleidoscope = true;
		BrushButton(toolBar, "GradientBrush", 1).Brush.dynamicBrushType = FingerPainting.DynamicBrushType.Gradient;
		FingerPainting.Brush water = BrushButton(toolBar, "WatercolourBrush", 1).Brush;
		water.dynamicBrushType = FingerPainting.DynamicBrushType.WaterColour;
		water.brushSize = 0.03f;
		BrushButton(toolBar, "EraserBrush", 1).Brush.isEraser = true;
		BrushButton(toolBar, "CrayonBrush", 1).Brush.lockToLines = true;

		// Sparkles: a short particle effect at each point, gone once it has died out.
		GameObject sparkles = Child(prefabs, "SparkleParticles");
		ParticleSystem system = sparkles.AddComponent<ParticleSystem>();
		system.loop = false;
		system.duration = 0.3f;
		system.startLifetime = 0.5f;
		sparkles.AddComponent<CFX_AutoDestructShuriken>();
		FingerPainting.Brush sparkle = BrushButton(toolBar, "SparkleBrush", 1).Brush;
		sparkle.particlePrefab = sparkles;
		sparkle.isParticleStroke = true;
		sparkle.particleSFX = Clip("Sparkle", 0.5f);

		// Glitter glue: its trail becomes glitter particles that settle as quads.
		PlaygroundParticlesC glitter = Child(prefabs, "GlitterParticles").AddComponent<PlaygroundParticlesC>();
		glitter.manipulators.Add(new ManipulatorObjectC());
		FingerPainting.Brush glue = BrushButton(toolBar, "GlitterGlueBrush", 1).Brush;
		glue.dynamicBrushType = FingerPainting.DynamicBrushType.GluePaint;
		glue.sprinkleParticlesPrefab = glitter;

		undoButton = Child(toolBar, "UndoButton").AddComponent<UIButton>();
		undoButton.onClick.Add(new EventDelegate(fingerPainting, "Undo"));
		clearButton = Child(toolBar, "ClearButton").AddComponent<UIButton>();
		clearButton.onClick.Add(new EventDelegate(fingerPainting, "Clear"));
	}
}
