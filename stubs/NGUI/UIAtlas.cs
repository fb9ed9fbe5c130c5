// Stand-in for NGUI's UIAtlas: the material its sprites are drawn with and its pixel size.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public float pixelSize = 1f;
}
