// Stand-in for NGUI's UIPlaySound: plays its clip through NGUITools.PlaySound when clicked.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick() { if (enabled) NGUITools.PlaySound(audioClip); }
}
