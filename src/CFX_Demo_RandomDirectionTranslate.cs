/*
 * Moves the object each frame along a direction chosen once at start, optionally adding gravity
 * each frame.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity = false;
	private Vector3 dir;

	void Start ()
	{
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		// Masks each component by axis, so the default forward axis keeps only z; the result is
		// not renormalized after adding baseDir.
		dir.Scale(axis);
		dir += baseDir;
	}

	void Update ()
	{
		transform.Translate(dir * speed * Time.deltaTime);
		if (gravity) transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
