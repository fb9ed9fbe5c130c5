// Stand-in for Particle Playground's particle system (PlaygroundParticlesC): one particle per target mesh vertex, an event as each dies.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground {

public class PlaygroundParticlesC : MonoBehaviour {
	public int particleCount;
	public float lifetime = 1f;
	public float sizeMin = 1f;
	public float sizeMax = 1f;
	public List<ManipulatorObjectC> manipulators = new List<ManipulatorObjectC>();
	public List<PlaygroundGradientC> lifetimeColors = new List<PlaygroundGradientC>();
	public Material particleMaterial;

	internal readonly List<PlaygroundEventC> events = new List<PlaygroundEventC>();
	readonly List<Particle> particles = new List<Particle>();

	class Particle { public Vector3 position; public float age, size; public PlaygroundGradientC colors; }

	/// <summary>
	/// This stub only stores the material, since nothing is rendered; Particle Playground applies
	/// it to the particle system's renderer.
	/// </summary>
	public static void SetMaterial(PlaygroundParticlesC playgroundParticles, Material particleMaterial) {
		playgroundParticles.particleMaterial = particleMaterial;
	}

	public bool IsAlive() { return particles.Count > 0; }

	// true: emits one particle at each vertex (in world space) of every manipulator's mesh target, up to particleCount.
	public void Emit(bool setEmission) {
		if (!setEmission) return;
		foreach (ManipulatorObjectC m in manipulators) {
			GameObject target = m.property != null && m.property.meshTarget != null ? m.property.meshTarget.gameObject : null;
			MeshFilter mf = target ? target.GetComponent<MeshFilter>() : null;
			if (!mf || mf.sharedMesh == null) continue;
			foreach (Vector3 v in mf.sharedMesh.vertices) {
				if (particles.Count >= particleCount) return;
				particles.Add(new Particle {
					position = target.transform.TransformPoint(v),
					size = Random.Range(sizeMin, sizeMax),
					colors = lifetimeColors.Count > 0 ? lifetimeColors[Random.Range(0, lifetimeColors.Count)] : null });
			}
		}
	}

	/// <summary>
	/// In this stub particles never move and are never drawn: each stays at its emitted position
	/// until its lifetime ends. Particle Playground, unlike this stub, simulates and renders them.
	/// </summary>
	void Update() {
		for (int i = 0; i < particles.Count; i++) {
			Particle p = particles[i];
			p.age += Time.deltaTime;
			if (p.age < lifetime) continue;
			particles.RemoveAt(i--);
			Color c = p.colors != null && p.colors.gradient != null ? Evaluate(p.colors.gradient, 1f) : Color.white;
			PlaygroundEventParticle e = new PlaygroundEventParticle { position = p.position, color = c, size = p.size };
			foreach (PlaygroundEventC ev in events.ToArray()) ev.Send(e);
		}
	}

	// The gradient's colour at time t, keys blended linearly.
	static Color Evaluate(Gradient g, float t) {
		Color c = Color.white;
		GradientColorKey[] ck = g.colorKeys;
		for (int i = 0; i < ck.Length; i++)
			if (i == ck.Length - 1 || t <= ck[i].time) { c = i == 0 || t >= ck[i].time ? ck[i].color : Color.Lerp(ck[i - 1].color, ck[i].color, (t - ck[i - 1].time) / (ck[i].time - ck[i - 1].time)); break; }
		GradientAlphaKey[] ak = g.alphaKeys;
		for (int i = 0; i < ak.Length; i++)
			if (i == ak.Length - 1 || t <= ak[i].time) { c.a = i == 0 || t >= ak[i].time ? ak[i].alpha : Mathf.Lerp(ak[i - 1].alpha, ak[i].alpha, (t - ak[i - 1].time) / (ak[i].time - ak[i - 1].time)); break; }
		return c;
	}
}

public class PlaygroundC : MonoBehaviour {
	// The particle system's event of that number (made on first use).
	public static PlaygroundEventC GetEvent(int eventNumber, PlaygroundParticlesC playgroundParticles) {
		while (playgroundParticles.events.Count <= eventNumber) playgroundParticles.events.Add(new PlaygroundEventC());
		return playgroundParticles.events[eventNumber];
	}
}
}
