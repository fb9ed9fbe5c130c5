using UnityEngine;

/// <summary>
/// The rotating tool wheel. Dragging turns it; WheelItemController shows totalRot and moves the
/// buttons round its eleven spokes by offsetNumber whole slots.
/// </summary>
public class WheelSelectorRotate : MonoBehaviour
{
	public enum WheelToolOptionSet
	{
		Colours,
	}

	public WheelToolOptionSet optionSet = WheelToolOptionSet.Colours;
	public float totalRot;
	public int offsetNumber;

	private bool isPressed;
	const int slotCount = 11;
	const float degreesPerPixel = 0.5f;

	public void OnPress(bool pressed)
	{
		isPressed = pressed;
	}

	public void OnDrag(Vector2 delta)
	{
		if (!isPressed) {
			return;
		}
		totalRot += delta.x * degreesPerPixel;
		offsetNumber = Mathf.FloorToInt(totalRot / (360f / slotCount));
	}

	public void OnToolOptionActivate(WheelToolOptionSet newOptionSet)
	{
		optionSet = newOptionSet;
	}
}
