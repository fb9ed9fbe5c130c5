/*
 * Tags an object with a numeric id, a picture and a size.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
	public int MarkerId;
	public ColouringManager.PictureId pictureId;
	public float size = 1;
}
