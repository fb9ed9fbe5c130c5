// Stand-in for GoKit's Go (prime31 tween library, 2012 API): the runner that steps every playing tween each frame.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour {
	static Go runner;
	static readonly List<AbstractTween> tweens = new List<AbstractTween>();

	static Go() { Host.Resetting += () => { tweens.Clear(); runner = null; }; }

	public static Tween to(object target, float duration, TweenConfig config) { return new Tween(target, duration, config); }

	public static void killAllTweensWithTarget(object target) {
		tweens.RemoveAll(t => t is Tween && ((Tween)t).target == target);
	}

	// Every tween plays from its creation; a chain or flow takes the tweens put into it.
	internal static void add(AbstractTween tween) {
		if (!runner) {
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<Go>();
		}
		tweens.Add(tween);
	}

	internal static void remove(AbstractTween tween) { tweens.Remove(tween); }

	void Update() {
		foreach (AbstractTween t in tweens.ToArray())
			if (tweens.Contains(t) && t.update(Time.deltaTime)) tweens.Remove(t);
	}
}
