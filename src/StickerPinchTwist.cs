/*
 * Drives a draggable UI sticker that is projected onto a 3D surface. Drags move the sprite in UI
 * space. Each frame, the sprite's screen position is cast as a ray from the painting camera, and a
 * spawned model is placed and oriented on whatever the ray hits. The sprite turns green over a hit
 * and red otherwise, and the model is destroyed together with the sticker.
 */
using UnityEngine;

public class StickerPinchTwist : MonoBehaviour
{

	private Transform mTrans;
	bool mIsDragging = false;
	UIRoot uiRoot;

	public GameObject modelPrefab;

	public Vector3 stickerRotation;
	
	void Awake ()
	{
		mTrans = transform;
	}

	void Start()
	{
		uiRoot = NGUITools.FindActive<UIRoot>()[0];
	}
	
	void OnDrag (Vector2 delta)
	{
		// Touch ids below -1 are ignored. The first drag event only zeroes z and marks the parent
		// as changed, so movement starts with the second event.
		if (enabled && UICamera.currentTouchID > -2)
		{
			if (!mIsDragging)
			{
				mIsDragging = true;
				Vector3 p = mTrans.localPosition;
				p.z = 0f;
				mTrans.localPosition = p;

				NGUITools.MarkParentAsChanged(gameObject);
			}
			else
			{
				// Converts screen pixels to UI units. For example, an activeHeight of 768 on a
				// 1536-pixel screen gives 0.5, so a (10, 4) delta moves the sprite by (5, 2).
				float scaleWidth = uiRoot.activeHeight / (float)Screen.height;
				Vector2 localDelta = delta * scaleWidth;
				mTrans.localPosition += new Vector3(localDelta.x, localDelta.y, 0);
			}
		}
	}
	
	void OnPress (bool pressed)
	{
		if (pressed)
	{
	}
	else
	{
	}
	}

	static public Vector3 interpolatedNormal (RaycastHit hit)   {
		MeshCollider meshCollider = hit.collider as MeshCollider;
		Mesh  mesh = meshCollider.sharedMesh;
		Vector3[]   normals = mesh.normals;
		int[] triangles = mesh.triangles;
		// Each triangle uses three consecutive entries in the index array, so these lines fetch
		// its three vertex normals. The barycentric weights then blend them, and weights of (1, 0,
		// 0) return n0 unchanged.
		Vector3 n0 = normals[triangles[hit.triangleIndex * 3 + 0]];
		Vector3 n1 = normals[triangles[hit.triangleIndex * 3 + 1]];
		Vector3 n2 = normals[triangles[hit.triangleIndex * 3 + 2]];
		Vector3 baryCenter = hit.barycentricCoordinate;
		Vector3 interpolatedNormal = n0 * baryCenter.x + n1 * baryCenter.y + n2 * baryCenter.z;
		interpolatedNormal = interpolatedNormal.normalized;
		Transform hitTransform = hit.collider.transform;
		interpolatedNormal = hitTransform.TransformDirection(interpolatedNormal);
		return interpolatedNormal;
	}

	private GameObject instantiatedModel = null;

	void OnDestroy()
	{
		Destroy(instantiatedModel);
	}

	bool isInitialUpdate = true;
	
	void Update()
	{
		if(isInitialUpdate)
		{
			instantiatedModel = (GameObject) GameObject.Instantiate(modelPrefab);
			isInitialUpdate = false;
		}		

		Vector3 screenpoint = UICamera.currentCamera.WorldToScreenPoint( transform.position );
		Debug.Log (screenpoint);

		Camera camera = FingerPainting.instance.spawnedCamera;

		Ray r = camera.ScreenPointToRay( screenpoint );

		Debug.DrawRay (r.origin, r.direction * 10000, Color.yellow);
		
		RaycastHit hit;
		bool hitSketchableSurface;
		hitSketchableSurface = Physics.Raycast( r.origin, r.direction, out hit);
		
		if(hitSketchableSurface)
		{

			GetComponent< UISprite >().color = Color.green;

			instantiatedModel.transform.position = hit.point;

			Vector3 normalMap = interpolatedNormal(hit);
			instantiatedModel.transform.rotation = Quaternion.LookRotation(normalMap);

			// The sprite faces along the surface normal, with its up direction set to normal cross
			// forward. stickerRotation is then applied on top as an extra Euler rotation.
			transform.rotation = Quaternion.Euler(stickerRotation) * (Quaternion.LookRotation(normalMap, Vector3.Cross( normalMap, Vector3.forward).normalized));

		}
		else
		{
			GetComponent< UISprite >().color = Color.red;
		}
		
	}
}
