// Stand-in for Particle Playground's data classes (events, manipulators, world objects, transforms, gradients).
using System;
using UnityEngine;

namespace ParticlePlayground {

public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

public class PlaygroundEventC {
	public event OnPlaygroundParticle particleEvent;
	internal void Send(PlaygroundEventParticle particle) { if (particleEvent != null) particleEvent(particle); }
}

public class PlaygroundEventParticle {
	public Vector3 position;
	public Color32 color;
	public float size;
}

[Serializable]
public class ManipulatorObjectC {
	public PlaygroundTransformC transform;
	public ManipulatorPropertyC property = new ManipulatorPropertyC();
}

[Serializable]
public class ManipulatorPropertyC {
	public WorldObject meshTarget = new WorldObject();
}

[Serializable]
public class WorldObject {
	public GameObject gameObject;
	public int cachedId;
}

[Serializable]
public class PlaygroundTransformC {
	public Transform transform;
	public Vector3 position, localScale;
	public Quaternion rotation;

	public void SetFromTransform(Transform otherTransform) {
		transform = otherTransform;
		position = otherTransform.position;
		rotation = otherTransform.rotation;
		localScale = otherTransform.localScale;
	}
}

[Serializable]
public class PlaygroundGradientC {
	public Gradient gradient;
}
}
