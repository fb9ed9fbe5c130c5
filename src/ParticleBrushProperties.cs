/*
 * Holds inspector-set palette groups and two flags for an object; no logic runs here.
 */
using UnityEngine;

public class ParticleBrushProperties : MonoBehaviour
{
	public bool useForAll = false;
	public ColouringManager.ColourPaletteGroup[] properties;
	public bool showWhenLocked = true;
}
