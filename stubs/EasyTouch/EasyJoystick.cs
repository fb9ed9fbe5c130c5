// Stand-in for Easy Joystick (Hedgehog Team on-screen joystick): keeps the movement fed to it by hand.
using UnityEngine;

public class EasyJoystick : MonoBehaviour {
	public Vector2 JoystickAxis { get; private set; }	// the last movement given to On_Manual

	public void On_Manual(Vector2 movement) { JoystickAxis = movement; }
}
