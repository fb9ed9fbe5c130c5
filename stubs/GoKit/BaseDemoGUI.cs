// Stand-in for GoKit's demo base class (prime31): holds the demo's tween.
using UnityEngine;

public class BaseDemoGUI : MonoBehaviour {
	protected AbstractTween _tween;
}
