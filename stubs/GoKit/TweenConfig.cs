// Stand-in for GoKit's TweenConfig (prime31, 2012 API): which properties a tween moves, with its ease, iterations and loop.
using System.Collections.Generic;
using UnityEngine;

public class TweenConfig {
	internal class Property {
		public string name;	// a property of the target ("color": of the target's material)
		public object end;
		public bool relative;
		public GoSpline path;
		public Transform lookTarget;
	}

	internal readonly List<Property> properties = new List<Property>();
	internal EaseType easeType = EaseType.Linear;
	internal int iterations = 1;
	internal LoopType loopType = LoopType.RestartFromBeginning;

	public TweenConfig position(Vector3 endValue, bool isRelative = false) { return add(new Property { name = "position", end = endValue, relative = isRelative }); }
	public TweenConfig eulerAngles(Vector3 endValue, bool isRelative = false) { return add(new Property { name = "eulerAngles", end = endValue, relative = isRelative }); }
	public TweenConfig materialColor(Color endValue) { return add(new Property { name = "color", end = endValue }); }

	// Along the spline; relative: the path is moved so it starts where the target is. The target faces lookTarget.
	public TweenConfig positionPath(GoSpline path, bool isRelative, LookAtType lookAtType, Transform lookTarget) {
		return add(new Property { name = "position", path = path, relative = isRelative, lookTarget = lookTarget });
	}

	public TweenConfig setIterations(int iterations, LoopType loopType) { this.iterations = iterations; this.loopType = loopType; return this; }
	public TweenConfig setEaseType(EaseType easeType) { this.easeType = easeType; return this; }

	TweenConfig add(Property p) { properties.Add(p); return this; }
}
