// Stand-in for GoKit's tweens (prime31, 2012 API): Tween, TweenChain, TweenFlow and their easing, iterations and loops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only two easings exist here; GoKit's EaseType offers many more, such as sine, cubic, elastic and
/// bounce curves, so any other ease would have to be added to apply before use.
/// </summary>
public enum EaseType { Linear, QuadIn }
public enum LoopType { RestartFromBeginning, PingPong }
public enum LookAtType { TargetTransform }

public abstract class AbstractTween {
	protected float duration;	// one iteration
	protected int iterations = 1;	// -1: forever
	protected LoopType loopType;
	float elapsed;
	internal bool started;
	Action<AbstractTween> onComplete;

	public bool isComplete { get; private set; }

	/// <summary>
	/// The tween joins Go's list as soon as it is built, so it starts playing at once. In GoKit, a
	/// tween made with new waits until Go.addTween or play is called.
	/// </summary>
	protected AbstractTween() { Go.add(this); }

	public void setOnCompleteHandler(Action<AbstractTween> onComplete) { this.onComplete = onComplete; }

	internal float totalDuration { get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; } }

	// Shows the tween at a time 0..totalDuration; odd iterations of a ping-pong run backwards.
	internal void seek(float time) {
		started = true;
		int k = duration > 0f ? (int)(time / duration) : 0;
		if (iterations > 0 && k > iterations - 1) k = iterations - 1;
		float local = Mathf.Min(time - k * duration, duration);
		if (loopType == LoopType.PingPong && k % 2 == 1) local = duration - local;
		apply(local);
	}

	internal bool update(float deltaTime) {
		if (dead) return true;
		elapsed += deltaTime;
		if (elapsed < totalDuration - 1e-4f) { seek(elapsed); return false; }	// (frame times add up with float error)
		seek(totalDuration);
		isComplete = true;
		if (onComplete != null) onComplete(this);
		return true;
	}

	internal abstract void apply(float time);	// time within one iteration, 0..duration
	internal virtual bool dead { get { return false; } }
}

public class Tween : AbstractTween {
	internal object target;
	readonly TweenConfig config;
	object[] owners, starts;

	public Tween(object target, float duration, TweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
		iterations = config.iterations;
		loopType = config.loopType;
	}

	internal override bool dead { get { UnityEngine.Object o = target as UnityEngine.Object; return (object)o != null && !o; } }

	internal override void apply(float time) {
		if (dead) return;
		List<TweenConfig.Property> props = config.properties;
		if (owners == null) {	// start values, taken when the tween first plays
			owners = new object[props.Count]; starts = new object[props.Count];
			for (int i = 0; i < props.Count; i++) {
				owners[i] = props[i].name == "color" ? MaterialOf(target) : target;
				starts[i] = Prop(owners[i], props[i].name).GetValue(owners[i], null);
			}
		}
		float t = duration > 0f ? time / duration : 1f;
		if (config.easeType == EaseType.QuadIn) t = t * t;
		for (int i = 0; i < props.Count; i++) {
			TweenConfig.Property p = props[i];
			object value;
			if (p.path != null) {
				value = p.path.getPoint(t) + (p.relative ? (Vector3)starts[i] - p.path.getPoint(0f) : Vector3.zero);
			} else if (p.end is Color) {
				value = Color.Lerp((Color)starts[i], (Color)p.end, t);
			} else {
				Vector3 a = (Vector3)starts[i], b = (Vector3)p.end;
				value = a + (p.relative ? b : b - a) * t;
			}
			Prop(owners[i], p.name).SetValue(owners[i], value, null);
			if (p.lookTarget && target is Transform) ((Transform)target).LookAt(p.lookTarget);
		}
	}

	static PropertyInfo Prop(object owner, string name) { return owner.GetType().GetProperty(name); }

	static object MaterialOf(object target) {
		if (target is Material) return target;
		GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
		return go.GetComponent<Renderer>().material;
	}
}

// Tweens placed on one timeline: a chain one after another, a flow at given start times.
public abstract class AbstractTweenCollection : AbstractTween {
	protected readonly List<KeyValuePair<float, AbstractTween>> items = new List<KeyValuePair<float, AbstractTween>>();

	protected void add(float startTime, AbstractTween tween) {
		Go.remove(tween);
		items.Add(new KeyValuePair<float, AbstractTween>(startTime, tween));
		duration = Mathf.Max(duration, startTime + tween.totalDuration);
	}

	internal override void apply(float time) {
		foreach (KeyValuePair<float, AbstractTween> it in items) {
			if (time >= it.Key) it.Value.seek(Mathf.Min(time - it.Key, it.Value.totalDuration));
			else if (it.Value.started) it.Value.seek(0f);
		}
	}
}

public class TweenChain : AbstractTweenCollection {
	public TweenChain setIterations(int iterations) { this.iterations = iterations; return this; }
	public TweenChain append(AbstractTween tween) { add(duration, tween); return this; }
}

public class TweenFlow : AbstractTweenCollection {
	public TweenFlow setIterations(int iterations) { this.iterations = iterations; return this; }
	public TweenFlow insert(float startTime, AbstractTween tween) { add(startTime, tween); return this; }
}

public static class GoKitTweenExtensions {
	public static Tween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new TweenConfig().position(endValue, isRelative));
	}
}
