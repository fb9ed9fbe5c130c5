using UnityEngine;

/// <summary>
/// A brush or tool button: clicking it makes its Brush the painter's current brush.
/// </summary>
public class ButtonSetBrushSize : MonoBehaviour
{
	public FingerPainting.Brush Brush;

	public void OnClick()
	{
		FingerPainting.instance.SetNewBrush(Brush);
	}
}
