/*
 * Builds a finger-painting stroke as a dynamic mesh of textured quads, with one quad per point and
 * rotated copies for kaleidoscope brushes. Initialize creates the mesh and material.
 * AddPointsToStroke then appends vertex, uv, colour and index data to parallel buffers and pushes
 * them into the mesh. Update regrows quads, recolours gradients, then bakes the stroke onto the
 * static-stroke layer and destroys it. A glue stroke draws with the glue trail brush; at EndStroke
 * it builds a child target mesh and spawns a child particle stroke, whose dying particles come
 * back as points through ParticleEvent. A static list orders strokes, and only its first entry may
 * bake.
 */
using ParticlePlayground;
using UnityEngine;
using System.Collections.Generic;
using System;
using Vectrosity;
using System.Linq;

public class BrushStroke : MonoBehaviour
{
	/// <summary>
	/// Every enabled stroke, in enable order: OnEnable appends, OnDisable removes, and
	/// BakeAndDestroyThisStroke acts only on the first element, so strokes bake in the order they
	/// were enabled.
	/// </summary>
	public static List<BrushStroke> activeBrushStrokes = new List<BrushStroke>();
	/// <summary>
	/// Incremented at the end of each Initialize; gives each stroke its name suffix and depth
	/// offset.
	/// </summary>
	public static int currentStrokeCount = 0;
	/// <summary>
	/// Full half-size that quads grow towards in RefreshStrokeMesh.
	/// </summary>
	private float strokeBrushSize = 0;
	/// <summary>
	/// Half-size a quad starts at. A single value shared by every point, overwritten by each
	/// AddQuadToArrays call.
	/// </summary>
	private float spawnSize = 0;
	/// <summary>
	/// Time.time of the last AddQuadsToMesh call; all bake timers in Update count from here.
	/// </summary>
	private float lastUpdateTime = 0.0f;
	private Color32 strokeColour = new Color32();
	private Color32 secondaryColour = new Color32();
	private Material mat;

	/// <summary>
	/// Pivot for the kaleidoscope rotations in AddQuadsToMesh.
	/// </summary>
	private Vector2 startPos;
	/// <summary>
	/// Set by EndStroke, or by a later stroke's OnEnable; gates baking for normal and glue strokes.
	/// </summary>
	private bool isComplete = false;
	/// <summary>
	/// One entry per quad, parallel to each group of four vertices: quad n uses vertices 4n..4n+3
	/// and points[n].
	/// </summary>
	private List<Vector2> points = new List<Vector2>();
	private List<float> pointTimes = new List<float>();

	private FingerPainting.Brush brush;

	/// <summary>
	/// Parallel buffers: four vertices, four uvs and four colours per quad, plus six indices per
	/// quad in idxsList.
	/// </summary>
	private BetterList<Vector3> vtxsList = new BetterList<Vector3>();
	private BetterList<Vector2> uvsList = new BetterList<Vector2>();
	private BetterList<Color32> colors32 = new BetterList<Color32>();
	private List<int> idxsList = new List<int>();

	public Transform controlTransform = null;

	/// <summary>
	/// Sprinkle particle system created by SpawnParticleSystem; destroyed together with this
	/// stroke.
	/// </summary>
	private PlaygroundParticlesC particles = null;
	/// <summary>
	/// The brush a glue stroke was started with, held while the glue trail brush draws, and
	/// restored in EndStroke.
	/// </summary>
	private FingerPainting.Brush cachedGlitterBrush = null;
	private float accumulatedDeltaTimeSinceLastParticle = 0.0f;
	private int particlesHaveBeenEmitted = 0;
	/// <summary>
	/// On a particle child stroke, the glue stroke that spawned it; Update hides it once the first
	/// dead particles arrive.
	/// </summary>
	public BrushStroke parentBrushStroke = null;
	/// <summary>
	/// Single prefab instance for draggable particle brushes. It is moved to each new point and
	/// released in EndStroke.
	/// </summary>
	public GameObject draggableParticles = null;

	/// <summary>
	/// Set whenever quads are added; Gradient strokes skip RefreshStrokeMesh while it is false.
	/// </summary>
	private bool meshDirty = false;

	/// <summary>
	/// Bounds of the last full gradient recolour and the vertex index the next partial recolour
	/// starts from.
	/// </summary>
	private Bounds lastGradientMeshBounds = new Bounds();
	private int lastGradientVtxIdx = 0;
	/// <summary>
	/// For rainbow glitter, one constant-colour lifetime gradient is made from each entry.
	/// </summary>
	private Color32[] rainbowColours = new Color32[] {Color.red, new Color32(255, 128, 0, 255),
Color.yellow, Color.green, Color.cyan, Color.blue, new Color32(128, 0, 255, 255)};


	/// <summary>
	/// Subscribed in SpawnParticleSystem, unsubscribed in OnDestroy.
	/// </summary>
	private PlaygroundEventC playgroundEvent = null;
	private float strokeEndTime = 0.0f;

	/// <summary>
	/// Filled by ParticleEvent and drained by Update; both sides lock on deadParticlesList before
	/// touching these three lists.
	/// </summary>
	private List<Vector2> deadParticlesList = new List<Vector2>();
	private List<float> deadParticleSizesList = new List<float>();
	private List<Color32> deadParticleColoursList = new List<Color32>();
	private int totalParticleDeaths = 0;

	/// <summary>
	/// Reads the brush currently held. For a stroke started with a glue brush, this is the glue
	/// trail brush's type until EndStroke restores the cached brush.
	/// </summary>
	public FingerPainting.DynamicBrushType dynamicBrushType
	{
		get
		{
			return brush.dynamicBrushType;
		}
	}

	/// <summary>
	/// The setter also pushes the material to a MeshRenderer if one exists. Static-layer strokes
	/// have none, so for them the material is used only by Graphics.DrawMesh.
	/// </summary>
	public Material material
	{
		get
		{
			return this.mat;
		}
		set
		{
			this.mat = value;
			MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
			if (mr != null) mr.material = value;
		}
	}

	private bool isKaleidoScope
	{
		get
		{
			return brush.isKaleidoscope;
		}
	}


	/// <summary>
	/// Marking earlier strokes complete starts their bake timers as soon as a new stroke begins.
	/// </summary>
	void OnEnable()
	{	
		// make all other active brush strokes inactive
		for (int i = 0; i < BrushStroke.activeBrushStrokes.Count; i++)
		{
			BrushStroke.activeBrushStrokes[i].isComplete = true;
		}

		BrushStroke.activeBrushStrokes.Add(this);
	}
	
	void OnDisable()
	{
		BrushStroke.activeBrushStrokes.Remove(this);
	}

	/// <summary>
	/// Takes brush and size from the stroke, but the colours come from the painting's current
	/// active colours, not from the stroke.
	/// </summary>
	public void SetInitialStrokeParameters(Vector2 startCoord, FingerPainting.Stroke s)
	{
		this.brush = s.brush;
		this.strokeBrushSize = s.brushSize;
		this.strokeColour = FingerPainting.instance.currentActiveColour;
		this.secondaryColour = FingerPainting.instance.currentActiveSecondaryColour;
		this.startPos = startCoord;
	}

	void Start()
	{
	}


	/// <summary>
	/// For glue paint, the colours are replaced by the glue trail colour repeated s.points.Count
	/// times, so that count must cover uvs.Length. Static-layer strokes clear their buffers in
	/// AddQuadsToMesh, so each DrawMesh here submits only the quads from this call.
	/// </summary>
	public void AddPointsToStroke(Vector2[] uvs, float[] pointSizes, Color32[] colours, FingerPainting.Stroke s, bool isPointFromParticle = false)
	{
		float[] sizes = Enumerable.Repeat(s.brushSize, uvs.Length).ToArray();

		// because we are drawing using uvs, caching might be possible, to get around screen drawing limitations caused by changeable camera zoom
		if ((dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint))
		{
			colours = Enumerable.Repeat((Color32)FingerPainting.instance.glueTrailBrush.Brush.brushColour, s.points.Count).ToArray();
		}

		AddQuadsToMesh(uvs, pointSizes, colours);

		if (IsRenderedToStaticStrokeRT())
		{
			Graphics.DrawMesh(GetComponent<MeshFilter>().mesh, transform.position, transform.rotation, mat, LayerMask.NameToLayer("FingerPaintingStaticStrokes"));
		}
	}

	/// <summary>
	/// Must run before any points are added: it creates the MeshFilter, mesh and material the other
	/// methods use.
	/// </summary>
	public void Initialize(Vector2 uvCoord, FingerPainting.Stroke thisStroke)
	{
		// glue strokes are drawn with the glue trail brush, the glitter brush is kept for later
		if (thisStroke.brush.dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint)
		{
			// Swapped before SetInitialStrokeParameters so the stroke stores and draws with the
			// glue trail brush.
			cachedGlitterBrush = thisStroke.brush;
			thisStroke.brush = FingerPainting.instance.glueTrailBrush.Brush;
		}

		SetInitialStrokeParameters( uvCoord, thisStroke );
		string layerName = (IsRenderedToStaticStrokeRT()) ? "FingerPaintingStaticStrokes" : "FingerPaintingStrokes";
		this.gameObject.layer = LayerMask.NameToLayer(layerName);	
		this.gameObject.name = "Stroke_" + this.dynamicBrushType + "_" + currentStrokeCount;
		MeshFilter mf = this.gameObject.AddComponent<MeshFilter>();
		// Only strokes not drawn straight to the static layer get a MeshRenderer; the others
		// snapshot the undo image up front.
		if (!IsRenderedToStaticStrokeRT())
		{
			this.gameObject.AddComponent<MeshRenderer>();
		}
		else
		{
			FingerPainting.instance.CacheOffUndoImage();
		}

		// Later strokes sit closer to the camera: count 0 gives z 11.0, count 400 gives z 10.6.
		float depthOffset = (float)(1000 - currentStrokeCount) / 1000.0f;
		Mesh newMesh = new Mesh();
		newMesh.MarkDynamic();
		Camera parentCam = (IsRenderedToStaticStrokeRT()) ? FingerPainting.instance.strokeCameraDoNotClear : FingerPainting.instance.strokeCamera;
		mf.mesh = newMesh;
		transform.parent = parentCam.transform;
		transform.localPosition = new Vector3(-0.0f, -0.0f, 10.0f + depthOffset);


		FingerPainting _FP = FingerPainting.instance;
		Color brushColor = thisStroke.brush.brushColour;
		Texture brushTexture = thisStroke.brush.brushTextures[0];
		Material brushMaterialTemplate = FingerPainting.instance.brushMaterialTemplate;
		Material newMat = new Material(brushMaterialTemplate);
		newMat.color = brushColor;
		newMat.mainTexture = brushTexture;
		newMat.SetTexture("_PatternTex", thisStroke.brush.patternTexture);
		// Shader precedence: eraser overrides overlay, which overrides the fixed/tintable choice.
		newMat.shader = (thisStroke.brush.isFixedColour) ? _FP.brushShaderNonTintable : _FP.brushShaderTintable;

		if (thisStroke.brush.overlayBlend)
		{
			newMat.shader = _FP.brushShaderOverlay;
		}

		if (thisStroke.brush.isEraser)
		{
			newMat.shader = _FP.brushShaderEraser;
		}

		newMat.SetTexture("_AlphaRegionMaskTex", TypedSingleton<ColouringManager>.Instance.whiteTexture);
		
		this.material = newMat;
		// Incremented last, so the name and depth above use the value before this stroke.
		currentStrokeCount++;
	}

	/// <summary>
	/// Converts a screen coordinate through ScreenToUVSpace and returns the out value, ignoring the
	/// call's return value.
	/// </summary>
	private static Vector2 GetParticleCanvasSpaceCoordFromScreenCoord(Vector2 screenCoord)
	{
		Vector2 unchangedCoordSystem;
		FingerPainting.instance.ScreenToUVSpace(screenCoord, out unchangedCoordSystem);
		return unchangedCoordSystem;
	}
	
	/// <summary>
	/// Acts only when this is the first active stroke and it is a glue stroke or has no children.
	/// Otherwise nothing happens and Update retries next frame. Non-glue strokes without a
	/// renderer-free path snapshot undo and draw once into the static layer; static-layer strokes
	/// were already drawn there as points arrived, and glue strokes are destroyed without baking.
	/// </summary>
	void BakeAndDestroyThisStroke()
	{
		if ((dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint || this.transform.childCount == 0) && (BrushStroke.activeBrushStrokes.First() == this))
		{	
			if (dynamicBrushType != FingerPainting.DynamicBrushType.GluePaint)
			{
				if (!IsRenderedToStaticStrokeRT())
				{
					FingerPainting.instance.CacheOffUndoImage();
					Graphics.DrawMesh(GetComponent<MeshFilter>().mesh, transform.position, transform.rotation,
						mat, LayerMask.NameToLayer("FingerPaintingStaticStrokes"));
				}
			}
			UnityEngine.Object.Destroy(this.gameObject);
			if (particles)
			{
				UnityEngine.Object.Destroy(particles.gameObject);
				particles = null;
			}
		}
	}
	
	/// <summary>
	/// Particle paint first turns buffered dead particles into quads. Then the mesh is refreshed,
	/// and a per-type timer decides when to bake: one second after the last point for completed
	/// normal strokes, once the particle system is gone, dead or past its lifetime plus one second
	/// for particle paint, and twenty seconds for completed glue strokes.
	/// </summary>
	void Update()
	{	
		if (dynamicBrushType == FingerPainting.DynamicBrushType.ParticlePaint)
		{
			lock (deadParticlesList)
			{
				if (deadParticlesList.Count > 0)
				{
					// add to stroke
					FingerPainting.Stroke s = new FingerPainting.Stroke();
					s.brush = this.brush;
					s.brushSize = this.brush.brushSize;
					// The stroke shares the dead particle list itself; it is cleared only after
					// AddPointsToStroke has copied it with ToArray.
					s.points = deadParticlesList;
					AddPointsToStroke(deadParticlesList.ToArray(), deadParticleSizesList.ToArray(), deadParticleColoursList.ToArray(), s, true);
					deadParticlesList.Clear();
					deadParticleSizesList.Clear();
					deadParticleColoursList.Clear();

					if (parentBrushStroke)
					{
						// The first batch of settled particles replaces the glue stroke visually.
						// Its renderer is disabled and every vertex alpha is zeroed, then the link
						// is dropped so this runs once.
						parentBrushStroke.GetComponent<MeshRenderer>().enabled = false;
						Debug.Log("Making parent stroke invisible: " + parentBrushStroke.name);

						MeshFilter mf = parentBrushStroke.GetComponent<MeshFilter>();
						Mesh m = mf.mesh;
						Color32[] cols = m.colors32;
						for (int i = 0; i < cols.Length; i++)
						{
							cols[i].a = 0;
						}
						m.colors32 = cols;

						parentBrushStroke = null;
					}
				}
			}
		}
		RefreshStrokeMesh();

		if (dynamicBrushType != FingerPainting.DynamicBrushType.GluePaint && dynamicBrushType != FingerPainting.DynamicBrushType.ParticlePaint)
		{
			if (isComplete && (Time.time > lastUpdateTime + 1.0f))
			{
				BakeAndDestroyThisStroke();
			}
		}
		else if (dynamicBrushType == FingerPainting.DynamicBrushType.ParticlePaint)
		{
			// Particle paint strokes do not wait for isComplete; they bake as soon as their
			// particles are finished.
			if (!particles || (particles == null) || !particles.IsAlive() || Time.time > (lastUpdateTime + particles.lifetime + 1.0f))
			{
				BakeAndDestroyThisStroke();
			}
		}
		else if ((dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint) && isComplete && (Time.time > (lastUpdateTime + 20.0f)))
		{
			BakeAndDestroyThisStroke();
		}
	}

	/// <summary>
	/// Appends one quad centred on pos with half-size size, rotated by a random angle in [0,
	/// jitterMaxAngleDegrees]. For types that RefreshStrokeMesh processes, it later rewrites the
	/// vertices axis-aligned. Example: pos (0.5, 0.5), size 0.01, no jitter gives A (0.49, 0.49), B
	/// (0.51, 0.51), C (0.51, 0.49), D (0.49, 0.51).
	/// </summary>
	private void AddQuadToArrays(Vector2 pos, float size, Color colour)
	{
		if (dynamicBrushType == FingerPainting.DynamicBrushType.WaterColour)
		{
			// The quad is still built at full size here; RefreshStrokeMesh then shrinks it to
			// spawnSize and grows it back. Example: size 0.05 gives spawnSize 0.02.
			spawnSize = size * 0.4f; // to look like it is spreading, obviously not a real water fluid sim
		}
		else
		{
			spawnSize = size;
		}

		// The current vertex count, so the six indices below address the four vertices about to be
		// appended.
		int nextIdx = vtxsList.size;

		// generate quad, add to mesh vertices
		float jitterAngle = (UnityEngine.Random.value * brush.jitterMaxAngleDegrees);
		Quaternion q = Quaternion.Euler(0.0f, 0.0f, jitterAngle); // build randomized quad
		Vector3 offsA = new Vector3(-size, -size, 0.0f);
		Vector3 offsB = new Vector3(size, size, 0.0f);
		Vector3 offsC = new Vector3(size, -size, 0.0f);
		Vector3 offsD = new Vector3(-size, size, 0.0f);

		Vector3 qOffsA = q * offsA;
		Vector3 qOffsB = q * offsB;
		Vector3 qOffsC = q * offsC;
		Vector3 qOffsD = q * offsD;

		Vector3 posAsV3 = pos;
		vtxsList.Add(posAsV3 + qOffsA);
		vtxsList.Add(posAsV3 + qOffsB);
		vtxsList.Add(posAsV3 + qOffsC);
		vtxsList.Add(posAsV3 + qOffsD);

		// UVs follow the corner order A, B, C, D, so the texture maps bottom-left to top-right.
		uvsList.Add(new Vector2(0.0f, 0.0f));
		uvsList.Add(new Vector2(1.0f, 1.0f));
		uvsList.Add(new Vector2(1.0f, 0.0f));
		uvsList.Add(new Vector2(0.0f, 1.0f));

		// need to add four colours
		for (int i = 0; i < 4; i++)
		{
			colors32.Add(colour);
		}

		// triangles, first draws CW, second draws CCW
		idxsList.Add(nextIdx);
		idxsList.Add(nextIdx + 1);
		idxsList.Add(nextIdx + 2);
		idxsList.Add(nextIdx + 1);
		idxsList.Add(nextIdx);
		idxsList.Add(nextIdx + 3);

		// Recorded per quad so RefreshStrokeMesh can rebuild the quad around its point and age it.
		points.Add(pos);
		pointTimes.Add(Time.time);
	}

	/// <summary>
	/// sizes and colours must be at least as long as positions. Per position, this places or moves
	/// any particle prefab, adds a quad if the brush has a primary texture, and adds kaleidoscope
	/// copies. Finally all buffers are pushed into the mesh.
	/// </summary>
	private void AddQuadsToMesh(Vector2[] positions, float[] sizes, Color32[] colours)
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		// kind of a hack to clear and re-add for mesh stroking
		if (IsRenderedToStaticStrokeRT())
		{
			// Static-layer strokes keep only the current batch, since earlier batches were already
			// drawn by DrawMesh.
			vtxsList.Clear();
			uvsList.Clear();
			colors32.Clear();
			idxsList.Clear();
			mesh.Clear();
			points.Clear();
			pointTimes.Clear();
		}

		for (int i = 0; i < positions.Length; i++)
		{
			Vector2 pos = positions[i];
			Color32 colour = colours[i];

			if (brush.particlePrefab && !brush.isParticleDraggable)
			{
				// Non-draggable particle brushes get a new prefab child for every point.
				GameObject p = NGUITools.AddChild(gameObject, brush.particlePrefab);
				if (brush.isParticleStroke)
				{
					p.transform.localPosition = new Vector3(pos.x, pos.y, -1.0f);
					p.transform.localRotation = brush.particlePrefab.transform.rotation;
				}
				else
				{
					p.transform.position = brush.particlePrefab.transform.position;
					p.transform.rotation = brush.particlePrefab.transform.rotation;
				}
				
				int particleLayer = LayerMask.NameToLayer("FingerPaintingParticles");
				foreach (Transform t in p.GetComponentsInChildren<Transform>())
				{
					t.gameObject.layer = particleLayer;
				}
			}
			else if (brush.particlePrefab && brush.isParticleDraggable)
			{
				if (draggableParticles == null)
				{
					// Draggable brushes create one instance on the first point, then only move it.
					GameObject p = Instantiate(brush.particlePrefab, new Vector3(pos.x, pos.y, -1.0f), brush.particlePrefab.transform.rotation) as GameObject;
					p.transform.parent = transform;
					draggableParticles = p;

					int particleLayer = LayerMask.NameToLayer("FingerPaintingParticles");

					foreach (Transform t in p.GetComponentsInChildren<Transform>())
					{
						t.gameObject.layer = particleLayer;
					}
				}
				
				draggableParticles.transform.position = new Vector3(pos.x, pos.y, -1.0f);
			}

			if (brush.brushTextures[0])
			{
				AddQuadToArrays(pos, sizes[i], colour);
			}
			
			// Kaleidoscope copies are added even when the brush has no primary texture.
			if (isKaleidoScope)
			{
				// k runs from 1 to 9 because k = 0 would repeat the original point, giving
				// ten-fold symmetry at 36-degree steps. Example: k = 3 gives interp 0.3 and angle
				// 108.
				int kaleiCount = 10;
				Matrix4x4 shiftToOrigin = new Matrix4x4();
				shiftToOrigin.SetTRS(-startPos, Quaternion.identity, Vector3.one);
				Matrix4x4 shiftFromOrigin = new Matrix4x4();
				shiftFromOrigin.SetTRS(startPos, Quaternion.identity, Vector3.one);

				float sh, ss, sv;
				// Copy colours move in HSV from the point's colour towards the brush's secondary
				// colour as k grows.
				ColorToHSV(colour, out sh, out ss, out sv);
				float eh, es, ev;
				ColorToHSV(brush.secondaryBrushColour, out eh, out es, out ev);
				
				for (int k = 1; k < kaleiCount; k++)
				{
					Vector3 vpos = pos;
					float interp = (float)k / (float)kaleiCount;
					float angle = interp * 360;
					Quaternion q = Quaternion.Euler(0.0f, 0.0f, angle);
					Matrix4x4 mirrorMat = new Matrix4x4();
					mirrorMat.SetTRS(Vector3.zero, q, Vector3.one);
					// Applied right to left: move startPos to the origin, rotate, then move back,
					// which rotates the point about startPos.
					Matrix4x4 combinedMat = shiftFromOrigin * mirrorMat * shiftToOrigin;
					Vector3 v3 = combinedMat.MultiplyPoint3x4(vpos);
					Vector2 position = v3;

					// calculate colour
					float h = Mathf.Lerp(sh, eh, interp);
					float s = Mathf.Lerp(ss, es, interp);
					float v = Mathf.Lerp(sv, ev, interp);
					Color32 c = ColorFromHSV(h, s, v);

					// add quad
					AddQuadToArrays(position, sizes[i], c);
				}
			}
		}

		// Vertices are assigned before triangles so every index already refers to an existing
		// vertex.
		mesh.vertices = vtxsList.buffer;
		mesh.uv = uvsList.buffer;
		mesh.colors32 = colors32.buffer;
		mesh.triangles = idxsList.ToArray();
		meshDirty = true;

		lastUpdateTime = Time.time;
	}

	/// <summary>
	/// Pen and particle paint strokes render straight into the static-stroke layer instead of
	/// through a live MeshRenderer.
	/// </summary>
	bool IsRenderedToStaticStrokeRT()
	{
		return (dynamicBrushType == FingerPainting.DynamicBrushType.Pen) ||
			(dynamicBrushType == FingerPainting.DynamicBrushType.ParticlePaint);
	}

	/// <summary>
	/// Returns early for Pen, GluePaint and ParticlePaint, and for Gradient when no quads were
	/// added. Otherwise every quad is rebuilt axis-aligned around its point, with its half-size
	/// lerped from spawnSize to strokeBrushSize over its first second. Example: spawn 0.02, full
	/// 0.05, age 0.5 gives 0.035.
	/// </summary>
	void RefreshStrokeMesh()
	{
		if (dynamicBrushType == FingerPainting.DynamicBrushType.Pen || 
			dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint)
			{
			return;
		}

		if (dynamicBrushType == FingerPainting.DynamicBrushType.ParticlePaint)
		{
			return;
		}

		if (dynamicBrushType == FingerPainting.DynamicBrushType.Gradient && meshDirty == false)
		{
			return;
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		float fullStrokeSize = strokeBrushSize;
		float time = Time.time;
		for (int i = 0; i < vtxsList.size; i += 4)
		{
			int ptIdx = i / 4;
			Vector2 pos = points[ptIdx];
			float pTime = pointTimes[ptIdx];
			float pointAge = (time - pTime);
			pointAge = Mathf.Clamp01(pointAge);
			float strokeSize = Mathf.Lerp(spawnSize, fullStrokeSize, pointAge);
			vtxsList[i] = new Vector3(pos.x - strokeSize, pos.y - strokeSize);
			vtxsList[i + 1] = new Vector3(pos.x + strokeSize, pos.y + strokeSize);
			vtxsList[i + 2] = new Vector3(pos.x + strokeSize, pos.y - strokeSize);
			vtxsList[i + 3] = new Vector3(pos.x - strokeSize, pos.y + strokeSize);
		}

		mesh.vertices = vtxsList.buffer;
		mesh.triangles = idxsList.ToArray();
		mesh.RecalculateBounds();

		if ((dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint) && isComplete)
		{
			// Because this is a child process stroke, easiest to fake fade out once off stroke has finished
			float fadeoutTimeSecs = 5.0f;
			float currentFade = (time - strokeEndTime) / fadeoutTimeSecs;
			currentFade = Mathf.Clamp01(currentFade);

			Color32 targetAlpha = FingerPainting.instance.glueTrailBrush.Brush.brushColour;
			float fullPointAlpha = (float)targetAlpha.a;
			byte currentAlpha = (byte)Mathf.Lerp(fullPointAlpha, 0.0f, currentFade);
			for (int i = 0; i < colors32.size; i++)
			{
				Color32 c = colors32[i];
				c.a = currentAlpha;
				colors32[i] = c;
			}
		}

		// Colours each vertex by its position inside the mesh bounds: hue follows x, while
		// saturation and value follow y, from the brush colour to its secondary colour.
		if (dynamicBrushType == FingerPainting.DynamicBrushType.Gradient)
		{
			// if last processed bounds dimensions have grown in x or y by >= 5%, invalidate the mesh
	        Bounds b = mesh.bounds;
	        Vector2 gradientColorBoundsMin = b.min;
	        Vector2 gradientColorBoundsSize = b.size;
			
			
			float h, s, v;
	        ColorToHSV(brush.brushColour, out h, out s, out v);
			float nh, ns, nv;
	        ColorToHSV(brush.secondaryBrushColour, out nh, out ns, out nv);

	        float borderPercentage = 1.05f;
	        // Example: a last recoloured width of 0.2 and a new width of 0.22 exceeds 0.21, so
	        // every vertex is recoloured from index 0.
	        bool isGradientBoundsTooSmall = (b.size.x > lastGradientMeshBounds.size.x * borderPercentage)
	            || (b.size.y > lastGradientMeshBounds.size.y * borderPercentage);

			float oh, os, ov;
			ColorToHSV(strokeColour, out oh, out os, out ov);
			float nnh, nns, nnv;
			ColorToHSV(secondaryColour, out nnh, out nns, out nnv);

			int vBegin = (isGradientBoundsTooSmall) ? 0 : lastGradientVtxIdx;
	        for (int i = vBegin; i < colors32.size; i++)
	        {
	            Vector2 v2Pos = vtxsList[i];
	            Vector2 t = v2Pos - gradientColorBoundsMin;
	            t.x /= gradientColorBoundsSize.x;
	            t.y /= gradientColorBoundsSize.y;
	            t.x = Mathf.Clamp01(t.x);
	            t.y = Mathf.Clamp01(t.y);

				float hh = Mathf.Lerp(h, nh, t.x);
				float ss = Mathf.Lerp(s, ns, t.y);
				float vv = Mathf.Lerp(v, nv, t.y);
				colors32[i] = ColorFromHSV(hh, ss, vv);
	        }
	        
			if (isGradientBoundsTooSmall)
	        {
	            lastGradientMeshBounds = b;
	            // Set to the last vertex, so the next partial pass recolours it again along with
	            // any new ones.
	            lastGradientVtxIdx = colors32.size - 1;
	        }
		}

		mesh.uv = uvsList.buffer;
		mesh.colors32 = colors32.buffer;
	}

	/// <summary>
	/// Expects h in degrees and s, v in 0..1; the integer part of h/60 picks the sector, and ff is
	/// the position within it. Example: h 90, s 1, v 1 gives H 1.5, i 1, ff 0.5, q 0.5, so the
	/// result is (0.5, 1, 0).
	/// </summary>
	public static Color ColorFromHSV(float h, float s, float v, float a = 1)
	{
		if (s == 0) 
		{
			return new Color(v, v, v, a);
		}
		float H = h / 60;
		int i = (int)(H);
		float ff = H - i;
 
		float p = v * (1 - s);
		float q = v * (1 - s * ff);
		float t = v * (1 - s * (1 - ff));
 
		Color hsvColor = new Color(0, 0, 0, a);
		switch (i)
		{
			case 0:
				hsvColor.r = v;
				hsvColor.g = t;
				hsvColor.b = p;
			  break;   
			case 1:
				hsvColor.r = q;
				hsvColor.g = v;
				hsvColor.b = p;
			  break; 
			case 2:
				hsvColor.r = p;
				hsvColor.g = v;
				hsvColor.b = t;
			  break; 
			case 3:
				hsvColor.r = p;
				hsvColor.g = q;
				hsvColor.b = v;
			  break; 
			case 4:
				hsvColor.r = t;
				hsvColor.g = p;
				hsvColor.b = v;
			  break; 
			default:
				hsvColor.r = v;
				hsvColor.g = p;
				hsvColor.b = q;
			  break; 
		}    
		return hsvColor;
	}

	/// <summary>
	/// Two colour keys and two alpha keys at times 0 and 1 with the same values, so the colour
	/// never changes over a particle's lifetime.
	/// </summary>
	Gradient createConstantColorGradient(Color c)
	{
		Gradient g = new Gradient();
		GradientColorKey[] gck = new GradientColorKey[2];
		gck[0] = new GradientColorKey();
		gck[0].color = c;
		gck[0].time = 0.0f;
		gck[1] = new GradientColorKey();
		gck[1].color = c;
		gck[1].time = 1.0f;
		
		GradientAlphaKey[] gak = new GradientAlphaKey[2];
		gak[0] = new GradientAlphaKey();
		gak[0].alpha = c.a;
		gak[0].time = 0.0f;
		gak[1] = new GradientAlphaKey();
		gak[1].alpha = c.a;
		gak[1].time = 1.0f;
		g.SetKeys(gck, gak);
		return g;
	}

	/// <summary>
	/// Expects the sprinkle prefab to be a PlaygroundParticlesC with a manipulator at index 0 and
	/// an event at index 0. Particles target the glue mesh, one per target vertex, and use this
	/// stroke's material. Their deaths feed ParticleEvent.
	/// </summary>
	private void SpawnParticleSystem(Transform targetGlueMesh, float glitterTargetParticleSpacing)
	{
		Debug.Log("Prefab: " + brush.sprinkleParticlesPrefab.name);

		UnityEngine.Object o = UnityEngine.Object.Instantiate(brush.sprinkleParticlesPrefab);
		Debug.Log("Instantiated: " + o.name + " Type: " + o.GetType().Name);

		particles = o as PlaygroundParticlesC;
		particles.name = particles.name + "_" + name + "_" + brush.brushTextures[0].name;

		// Particles are twice the point spacing: spacing 0.004 gives size 0.008.
		float sprinkleParticleSize = glitterTargetParticleSpacing * 2.0f;
		particles.sizeMin = sprinkleParticleSize;
		particles.sizeMax = sprinkleParticleSize;

		// set the active source transform (where the particles spawn)
		PlaygroundTransformC tId = new PlaygroundTransformC();
		tId.SetFromTransform(targetGlueMesh);

		particles.manipulators[0].transform = tId;
		particles.manipulators[0].property.meshTarget.gameObject = targetGlueMesh.gameObject;
		particles.manipulators[0].property.meshTarget.cachedId = 0;
		particles.particleCount = targetGlueMesh.GetComponent<MeshFilter>().mesh.vertexCount;

		Debug.Log("Setting particle material to: " + material.name);
		PlaygroundParticlesC.SetMaterial(particles, material);

		particles.lifetimeColors.Clear();
		if (brush.isRainbowGlitter)
		{
			// make more color keys to make rainbow
			foreach (Color32 col in rainbowColours)
			{
				PlaygroundGradientC g = new PlaygroundGradientC();
				g.gradient = createConstantColorGradient(col);
				particles.lifetimeColors.Add(g);
			}
		}
		else
		{
			PlaygroundGradientC g = new PlaygroundGradientC();
			g.gradient = createConstantColorGradient(brush.brushColour);
			particles.lifetimeColors.Add(g);
		}
		// Add event listener (by first getting the event categories)
		playgroundEvent = PlaygroundC.GetEvent(0, particles);
		playgroundEvent.particleEvent += ParticleEvent;
		particles.Emit(true);
		Debug.Log("Added particle event handler");
	}

	// Given a color, return hue saturation (color's minus white or black) value (luminance, or brightness)
	public static void ColorToHSV(Color color, out float h, out float s, out float v)
	{
		// h is in degrees within [0, 360), or -1 for black and greys; s is delta / max. Example:
		// (1, 0.5, 0) gives max 1, min 0, h = 0.5 × 60 = 30, s 1, v 1.
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = max - min;
		v = max;
		if (Mathf.Approximately(max, 0))
		{
			s = 0f;
			h = -1;
			return;
		}
		else
		{
			s = delta / max;
		}
		if (Mathf.Approximately(min, max))
		{
			v = max;
			s = 0f;
			h = -1;
			return;
		}
		
		if (color.r == max)
		{
			h = (color.g - color.b) / delta;
		}
		else if (color.g == max)
		{
			h = 2f + (color.b - color.r) / delta;
		}
		else
		{
			h = 4f + (color.r - color.g) / delta;
		}
		h = h * 60;
		if (h < 0)
		{
			h = h + 360f;
		}
	}

	/// <summary>
	/// Works only for glue strokes whose own mesh has vertices. It adds a child holding a
	/// vertex-only mesh that the particles target. Spacing starts at 0.004, or the brush size for
	/// non-glitter prefabs, and grows by 10% until layers times points per layer fit in 500.
	/// Returns null when no child was made, but pointSpacing is always set.
	/// </summary>
	Transform CreateGlueTrailMeshAndReturnTransform(FingerPainting.Brush particleBrush, out float pointSpacing)
	{
		int maxMeshVerts = 500;

		// this algorithm is crazy. I think it's best to generate a mesh for this, from the original stroke points only
		// (not all quad constituents), using the quad verts of one brush, but the colour of the other, and the shader of another

		float minGlitterSpacing = 0.004f;
		float targetPointSpacing = minGlitterSpacing; // can be changed dynamically by algorithm below
		GameObject go = null;
		if (dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint)
		{
			if (particleBrush.sprinkleParticlesPrefab.name.Contains("Glitter") == false)
			{
				// glitter should have a set spacing. Other stuff (more like bush that spreads out inside, then another clears scratch off it)
				targetPointSpacing = brush.brushSize;
			}

			float glueTrailSize = FingerPainting.instance.glueTrailBrush.Brush.brushSize * FingerPainting.instance.currentBrushSizeScale;

			// basically skip the other algorithm. We need one mesh the thickness of the stroke,
			// one mesh (generated by particle system as a plane) with the density of targetPointSpacing,
			// inside the thickness of the stroke, then another (with the other texture) in the middle, the
			// size of the other thickness, going in reverse order

			if (this.GetComponent<MeshRenderer>() && (this.GetComponent<MeshFilter>().mesh.vertexCount > 0))
			{
				if (this.transform.childCount > 0)
				{
					Debug.LogError("Adding a glue mesh to a mesh that already happens - shouldn't happen anymore");
				}

				// Create child mesh
				// Now add child object to glueMeshRenderer so we can texture it later
				go = NGUITools.AddChild(this.gameObject);
				go.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
				go.name = "ParticleTarget_" + this.name;
				MeshFilter newMF = go.AddComponent<MeshFilter>();
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh m = mf.mesh;
				Mesh newMesh = new Mesh();
				newMF.mesh = newMesh;

				// new algorithm, use existing strokes vtxs, make line/ use VectorLine to get points along two quads of the right size

				List<Vector2> pts = points;

				// pts is the same list as points, so the duplicate also stays in the stroke's
				// points. It gives VectorLine the two points it needs.
				if (pts.Count == 1)
				{
					// hack for single entry - doesn't matter what the position is, that gets set for us
					points.Add(points[0]);
				}

				VectorLine vl = new VectorLine("Curve", pts.ToArray(), null, 0.0f, LineType.Continuous);
				VectorLine.SetCamera(FingerPainting.instance.strokeCamera);

				float vlLength = vl.GetLength();
				int totalMeshVerts = 0;
				// Example: line length 0.5, glue size 0.04: spacing 0.004 gives 125 × 5 = 625,
				// then 0.0044 gives 114 × 5 = 570, then 0.00484 gives 104 × 5 = 520, then 0.005324
				// gives 94 × 4 = 376, which fits.
				do {
					int vertsPerLayer = Mathf.CeilToInt(vlLength / targetPointSpacing);
					int totalLayers = Mathf.CeilToInt((glueTrailSize / targetPointSpacing) * 0.5f); // size halved, because we do both sides
					totalMeshVerts = totalLayers * vertsPerLayer;
					if (totalMeshVerts > maxMeshVerts)
					{
						targetPointSpacing *= 1.1f;
					}

				} while (totalMeshVerts > maxMeshVerts);

				// Samples vertCount + 1 evenly spaced points from start to end of the line, with
				// at least 2 segments.
				int vertCount = Mathf.CeilToInt(vlLength / targetPointSpacing);
				if (vertCount < 2)
				{
					vertCount = 2;
				}
				Vector2[] vertsOnLine = new Vector2[vertCount + 1];
				for (int i = 0; i <= vertCount; i++)
				{
					float interp = (float)i / (float)vertCount;
					vertsOnLine[i] = vl.GetPoint01(interp);
				}
				
				VectorLine.Destroy(ref vl);

				// Each layer i draws a line of width glueTrailSize × i / layers through the
				// samples and takes its vertices. Layer 0 keeps all of them; layer i keeps each
				// vertex with probability 1 − i / layers.
				if (particleBrush.sprinkleParticlesPrefab.name.Contains("Glitter"))
				{
					// draw multiple strokes
					List<Vector3> verts = new List<Vector3>();

					int halvedLayerCount = Mathf.CeilToInt((glueTrailSize / targetPointSpacing) * 0.5f);
					for (int i = 0; i < halvedLayerCount; i++)
					{
						float interpolant = (float)i / (float)halvedLayerCount;
						VectorLine testLongLine = new VectorLine("CurveOuter", vertsOnLine, null, glueTrailSize * interpolant, LineType.Continuous);
						testLongLine.Draw();
						foreach (Vector2 p in testLongLine.mesh.vertices)
						{
							// for graded glitter (chunkier on outside) I use probability
							float probV = 1.0f - interpolant;

							if (i == 0 || ((UnityEngine.Random.value > interpolant)))
							{
								verts.Add(new Vector3(p.x, p.y, 0.0f));
							}
						}
						VectorLine.Destroy(ref testLongLine);
					}
					Debug.Log("Total glitter target points: " + verts.Count);
					newMesh.vertices = verts.ToArray();

				}
				else
				{
					// Non-glitter prefabs target only the centre-line samples.
					newMesh.vertices = vertsOnLine.Select(p => new Vector3(p.x, p.y, 0.0f)).ToArray();
				}

			}
		}

		pointSpacing = targetPointSpacing;
		return (go) ? go.transform : null;
	}


	/// <summary>
	/// Marks the stroke complete and records the end time. A glue stroke gets its target mesh and a
	/// child particle stroke here. Adding the BrushStroke component runs its OnEnable, so the child
	/// joins the active list after this stroke.
	/// </summary>
	public void EndStroke()
	{
		strokeEndTime = Time.time;
		Debug.Log("Ending stroke" + name);
		isComplete = true;
		if (this.brush.dynamicBrushType == FingerPainting.DynamicBrushType.GluePaint)
		{
			brush = cachedGlitterBrush;
			float pointSpacing;
			Transform t = CreateGlueTrailMeshAndReturnTransform(brush, out pointSpacing);

			if (t != null)
			{
				// Start particle system on mesh
				// word of warning, if you use mesh vert colors it will fail to render. Found that out the hard way
				
				// create a disposable pointer to this brush... done this way because it's hard to cache brush off the control knowing the stroke is done
				// (hard, because beginstroke gets called before endstroke)
				FingerPainting.Brush brushCopy = this.brush.ShallowCopy();
				FingerPainting.Stroke s = new FingerPainting.Stroke();
				s.brush = brushCopy;
				brushCopy.dynamicBrushType = FingerPainting.DynamicBrushType.ParticlePaint;

				GameObject go = new GameObject();
				BrushStroke newStroke = go.AddComponent<BrushStroke>();
				newStroke.parentBrushStroke = this;
				newStroke.Initialize(Vector2.zero, s);
				newStroke.SpawnParticleSystem(t, pointSpacing);
				
				// give extra glue particles a texture for shading, if it has one
				FingerPainting.instance.extraGlueParticles.GetComponent<Renderer>().material.mainTexture = this.brush.brushTextures[0];
			}
		}

		if (draggableParticles != null)
		{
			// stop the particle system
			draggableParticles.GetComponent<ParticleSystem>().Stop();
			draggableParticles = null;
		}
	}
		
	/// <summary>
	/// Ignores particles whose x or y lies beyond 1. Others are buffered with half their size, and
	/// Update adds them as quads.
	/// </summary>
	void ParticleEvent(PlaygroundEventParticle particle)
	{
		if (particle.position.x > 1.0f || particle.position.y > 1.0f)
		{
			return;
		}

		// add points to stroke
		lock (deadParticlesList)
		{
			totalParticleDeaths++;
			deadParticlesList.Add(particle.position);
			deadParticleSizesList.Add(particle.size * 0.5f); // looks more representative
			deadParticleColoursList.Add(particle.color);
		}
	}

	/// <summary>
	/// Removes the particle system and the event subscription so a destroyed stroke receives no
	/// more particle callbacks.
	/// </summary>
	void OnDestroy()
	{
		if (particles)
		{
			UnityEngine.Object.Destroy(particles.gameObject);
			particles = null;
		}

		if (playgroundEvent != null)
		{
			playgroundEvent.particleEvent -= ParticleEvent;
		}
	}
}
