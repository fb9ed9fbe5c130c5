/*
 * Clicking sets the geometry sticker manager's particle prefab to this button's prefab.
 */
using UnityEngine;

public class SelectParticleButton : MonoBehaviour
{
	public bool overridePattern;
	public GameObject prefab;
	
	public string particleName;
	
	public bool overrideBrush;
	public Texture2D brush;

	public bool overrideAllToolSettings;
	public FingerPainting.Brush toolValues;

	/// <summary>
	/// Set on each enable and cleared on the first frame after it.
	/// </summary>
	private bool isInitialUpdate;

	void OnClick()
	{
		GeometryStickerManagerCS.Instance.ParticlePrefab = prefab;
	}
	
	void OnEnable()
	{
		isInitialUpdate = true;
	}
	
	void Update()
	{
		if (isInitialUpdate == true)
		{
			isInitialUpdate = false;
		}
	}
}
