using UnityEngine;

/// <summary>
/// Example script showing how it's possible to create various toggle functionality on top of UIToggle.
/// </summary>

public class UIToggleSound : MonoBehaviour
{
	/// <summary>
	/// Only the one event chosen here plays a sound; the other events are ignored.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}
	
	public AudioClip audioClipChecked;
	public AudioClip audioClipUnChecked;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	/// <summary>
	/// Hover and press triggers always play audioClipChecked; only OnClick picks a clip from the
	/// toggle value.
	/// </summary>
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
			    (!isOver && trigger == Trigger.OnMouseOut))
			{
				NGUITools.PlaySound(audioClipChecked, volume, pitch);
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
			    (!isPressed && trigger == Trigger.OnRelease))
			{
				NGUITools.PlaySound(audioClipChecked, volume, pitch);
			}
		}
	}

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			// on the UIToggle, the value is true for check and false for unchecked
			AudioClip audioClip = GetComponent<UIToggle>().value ?audioClipChecked : audioClipUnChecked;

			NGUITools.PlaySound(audioClip, volume, pitch);

			
		}
	}
}
