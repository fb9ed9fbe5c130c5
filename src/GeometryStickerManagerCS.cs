/*
 * Manages 3D stickers loaded from an asset bundle: it spawns them under the sticker camera,
 * selects, moves and reorders them, draws a cube outline around the selected one, and saves or
 * restores their transforms as XML beside a picture. Awake publishes the instance through a static
 * field. Start loads the bundle asynchronously, and SpawnSticker reads from it. Update places the
 * control UI near the selected sticker while a geo-sticker brush is active, and otherwise removes
 * the outline and hides the control. Saving writes the file and then destroys the listed stickers,
 * and loading destroys them first and then respawns them from the file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using Vectrosity;

public class GeometryStickerManagerCS : MonoBehaviour 
{
	/// <summary>
	/// Transform record for one sticker: the bundle asset name, position, z rotation in degrees,
	/// and uniform scale.
	/// </summary>
	public class StickerData
	{
		public string		name = string.Empty;
		public float		tx;
		public float		ty;
		public float		tz;
		public float		rz;
		public float		sx = 1.0f;

		public string ToString() { return name + ", t = " + tx + "," + ty + "," + tz + " rz=" + rz + " sx=" + sx; }
	}

	public static GeometryStickerManagerCS Instance;

	public GameObject			StickerPrefab;
	public GameObject			ParticlePrefab;
	public GameObject			activeStickerObject;
	public Texture				currentStickerTexture;
	public string				currentSpritePrefab;
	public GameObject			activeStickerControl;
	public Camera				uiCamera;
	public Camera				stickerCamera;

	SpriteRenderer				activeStickerRenderer;
	public VectorLine			outline;
	public Material				outlineMaterial;
	public float				baseOutlineSize = 30.0f;
	float						baseStickerScale;
	public List<GameObject>		allActiveStickers = new List<GameObject>();
	public AssetBundle			stickerBundle;			// Resource manager for when we load in bundled geo

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start()
	{
		string urlToBundle = Application.streamingAssetsPath + "/Bundles/stickers";
		if (Application.platform != RuntimePlatform.Android)
			urlToBundle = "file://" + urlToBundle;

		Debug.Log("Opening assetbundle at: " + urlToBundle);
			
		WWW www = new WWW(urlToBundle);
		yield return www;
		// SpawnSticker loads from this bundle, so it has to run after this assignment.
		stickerBundle = www.assetBundle;
	}

	void Update () 
	{
		if (activeStickerObject != null && FingerPainting.instance.currentActiveBrush.isGeoSticker)
		{	
			// Find out where the object is in screen space
			Vector3 screenPosition = activeStickerRenderer.GetComponent<Collider2D>().bounds.max;
			
			// Scales the world-space corner by the camera's orthographic size before conversion,
			// so a corner at (3, 2) with size 5 becomes (0.6, 0.4).
			screenPosition /= stickerCamera.orthographicSize;
			Vector3 destination = FingerPainting.instance.uvSpaceToWorldSpace(screenPosition);
			activeStickerControl.SetActive(true);
			// z is forced to 0 whatever depth the sticker has.
			activeStickerControl.transform.position = new Vector3(destination.x, destination.y, 0.0f);
		}
		else
		{
			// Deselecting or switching brush tears down the outline.
			if (outline != null)
			{
				VectorLine.Destroy(ref outline);
				outline = null;
			}
			
			activeStickerControl.SetActive(false);
		}
		
	}

	public void DeleteActiveSticker()
	{
		// A destroyed object compares equal to null in Unity, so Update then takes its else branch
		// and hides the control.
		Destroy(activeStickerObject);
	}

	public void SetActiveStickerObject(GameObject newSelection)
	{
		this.activeStickerObject = newSelection;
		// Cached for Update, which reads its collider bounds every frame.
		this.activeStickerRenderer = activeStickerObject.GetComponent<SpriteRenderer>();
		SetupVectorLine();
	}

	public void SetupVectorLine()
	{
		if (activeStickerObject == null)
			return;
		
		// Any earlier outline is discarded so that each selection gets a fresh line.
		if (outline != null)
		{
			VectorLine.Destroy(ref outline);
			outline = null;
		}
		
		if (outline == null)
		{
			// 24 points give the 12 separate segments that MakeCube fills for a cube's edges.
			Vector3[] points = new Vector3[24];
			outline = new VectorLine("outline", points, outlineMaterial, baseOutlineSize);
		}
		
		Bounds bounds = activeStickerObject.GetComponent<Collider2D>().bounds;
		
		outline.MakeCube(bounds.center, bounds.size.x, bounds.size.y, bounds.size.z);
		// Parenting makes the outline follow the sticker when it is dragged, and the 0.1 shift
		// then offsets it along the sticker's local z.
		outline.vectorObject.transform.parent = activeStickerObject.transform;

		outline.vectorObject.transform.localPosition += Vector3.forward * 0.1f;
		
		// The matching layer puts the outline under the same camera culling as the sticker.
		outline.vectorObject.layer = activeStickerObject.layer;
	}

	public void PlaceSticker(Vector3 pos)
	{
		StickerData data = new StickerData();
		data.name = currentSpritePrefab;
		data.tx = pos.x;
		data.ty = pos.y;
		data.tz = pos.z;
		data.sx = 1.0f;
		data.rz = 0.0f;

		GameObject geo = SpawnSticker(data, false);
		// New placements are forced to scale 5 after SpawnSticker applied sx = 1, and then they
		// become the selection.
		geo.transform.localScale = new Vector3(5f, 5f, 5f);
		SetActiveStickerObject(geo);
	}

	/// <summary>
	/// Instantiates the named asset from stickerBundle and parents it to the sticker camera.
	/// Position is then set in world space and scale as local scale under that camera.
	/// </summary>
	public GameObject SpawnSticker(StickerData data, bool hasValidScale)
	{
		Vector3 pos = new Vector3(data.tx, data.ty, data.tz);
		
		Debug.Log("Loading stiker resource: " + data.name);
		UnityEngine.GameObject loadedGeo = UnityEngine.Object.Instantiate(stickerBundle.LoadAsset(data.name) as UnityEngine.GameObject);
		loadedGeo.transform.parent = this.stickerCamera.transform;
		loadedGeo.transform.position = new Vector3(data.tx, data.ty, data.tz);
		loadedGeo.transform.rotation = Quaternion.Euler(0.0f, 0.0f, data.rz);
		loadedGeo.transform.localScale = new Vector3(data.sx, data.sx, data.sx);
		loadedGeo.layer = LayerMask.NameToLayer("GeometryStickers");
		// Stripping "(Clone)" keeps the name equal to the asset name, which SerializeStickers
		// writes out and DeserializeStickers later loads by.
		loadedGeo.name = loadedGeo.name.Replace("(Clone)", string.Empty);
		loadedGeo.AddComponent<GeoStickerCS>();
		return loadedGeo;
	}

	public void DragSticker(Vector3 pos)
	{
		// A Unity object truth test, false when nothing is selected or the selection has been
		// destroyed.
		if (activeStickerObject)
		{
			// Adds pos as a delta, unlike MoveSticker, which sets an absolute position.
			activeStickerObject.transform.position += pos;
		}
	}

	public void MoveSticker(Vector3 pos)
	{
		if (activeStickerObject)
		{
			activeStickerObject.transform.position = pos;
		}
	}

	public void ResortStickers()
	{
		if (activeStickerObject)
		{
			// Moves the selection to the front of the list, then numbers sorting orders from Count
			// down to 1, so it draws on top. With three stickers the orders are 3, 2, 1.
			allActiveStickers.Remove(activeStickerObject);
			allActiveStickers.Insert(0, activeStickerObject);
			for (int i=0; i < allActiveStickers.Count; i++)
			{
				Debug.Log("Moving this sprite to sort order " + (allActiveStickers.Count - i));
				allActiveStickers[i].GetComponent<SpriteRenderer>().sortingOrder =  allActiveStickers.Count - i;
			}
		}
	}

	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable, so the static event holds no reference to a
		// disabled manager.
		FingerPainting.NewPicture += HandleNewPicture;
	}

	void OnDisable()
	{
		FingerPainting.NewPicture -= HandleNewPicture;
	}

	void HandleNewPicture ()
	{
	}

	void DestroyAllStickers()
	{
		Debug.Log("Destroying all stickers");
		for (int i=0; i < allActiveStickers.Count; i++)
		{
			Destroy(allActiveStickers[i]);
		}
	}

	public void DestroyStickerUIWhenSavingImage()
	{
		// Clearing the selection also makes Update hide the control on the next frame.
		activeStickerObject = null;
		if (outline != null)
		{
			VectorLine.Destroy(ref outline);
			outline = null;
		}
	}

	public void SerializeStickers(string fileName)
	{
		// Writes one sticker element per listed object, with world position, world z rotation and
		// local x scale as attributes. These are the fields that DeserializeStickers reads back.
		XElement xml = new XElement("stickers",
			from sticker in allActiveStickers
				select new XElement("sticker",
				                    new XAttribute("name", sticker.name),
				                    new XAttribute("tx", sticker.transform.position.x),
				                    new XAttribute("ty", sticker.transform.position.y),
				                    new XAttribute("tz", sticker.transform.position.z),
				                    new XAttribute("rz", sticker.transform.rotation.eulerAngles.z),
				                    new XAttribute("sx", sticker.transform.localScale.x)));
		
		// Then stick em in a file
		string fullXML = xml.ToString();
		// StreamWriter overwrites any existing file for the same picture.
		using (var sw = new StreamWriter(GetStickerFileName(fileName)))
		{
			sw.Write(fullXML);
		}

		Debug.Log("Generated XML:");
		Debug.Log(fullXML);
		// The stickers are destroyed only after the XML has been written.
		DestroyAllStickers();
	}

	public string GetStickerFileName(string baseFileName)
	{
		return ColouringManager.GetPictureFolderPath() + "/" + Path.GetFileNameWithoutExtension(baseFileName) + ".xml";
	}

	

	public void DeserializeStickers(string fileName)
	{
		// Existing stickers are cleared before loading, even if reading then fails.
		DestroyAllStickers();

		try
		{
			string fromFile = File.ReadAllText(GetStickerFileName(fileName));
			XElement xmlTree = XElement.Parse(fromFile);

			// A missing numeric attribute makes its float cast throw, and ToList runs every cast
			// before any spawn, so a bad file spawns nothing and the catch just logs.
			List<StickerData> stickers = (from nm in xmlTree.Descendants("sticker")
		                              select new StickerData()
			                              {
				name = (string)nm.Attribute("name"),
				tx= (float)nm.Attribute("tx"),
				ty= (float)nm.Attribute("ty"),
				tz= (float)nm.Attribute("tz"),
				rz= (float)nm.Attribute("rz"),
				sx= (float)nm.Attribute("sx"),
			}).ToList();
		

			foreach (StickerData data in stickers)
			{
				Debug.Log(data.ToString());
				SpawnSticker(data, true);
			}

			// Sorting orders change here only if a sticker is currently selected.
			ResortStickers();
		}
		catch (System.Exception ex)
		{
			Debug.Log("Error deserializing stickers" + ex.ToString());
		}	
	}

	public void PlaceParticle(Vector3 pos, GameObject imageGeo)
	{
		// Spawns the effect turned 180 degrees about y, then parents it to the picture geometry on
		// the sticker layer.
		GameObject particle = Instantiate(ParticlePrefab, pos, Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
		particle.transform.parent = imageGeo.transform;
		particle.layer = LayerMask.NameToLayer("GeometryStickers");
	}
}
