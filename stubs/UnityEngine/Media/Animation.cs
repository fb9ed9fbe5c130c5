// Stand-in for UnityEngine's legacy Animation and ParticleSystem: they keep time (states play for their length, particles live out their lifetime); nothing is seen.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length;	// set by the host
	}

	public sealed class AnimationState
	{
		public string name;
		public float length, time, speed = 1f;
		public bool enabled;
	}

	public sealed class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
		[SerializeField] List<string> m_Names = new List<string>();
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States {
			get {
				if (states == null) {
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < m_Clips.Count; i++) Add(m_Clips[i], m_Names[i]);
				}
				return states;
			}
		}

		void Add(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.name = name; s.length = clip != null ? clip.length : 0f;
			states[name] = s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip); m_Names.Add(newName);
			if (states != null) Add(clip, newName);
		}

		public AnimationState this[string name] { get { AnimationState s; States.TryGetValue(name, out s); return s; } }

		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; } }

		// Stops the other states; a stopped state starts from 0, a playing one keeps its time.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			// An unknown name returns false silently here, unlike Unity, which also logs an error
			// that the state could not be found.
			if (s == null) return false;
			foreach (AnimationState o in States.Values) if (o != s) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// fadeLength is ignored: the state switches at once, unlike Unity, which blends it in over
		/// fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		void Update()
		{
			foreach (AnimationState s in States.Values) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.speed > 0f ? s.time >= s.length : s.speed < 0f && s.time <= 0f) { s.enabled = false; s.time = 0f; }
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		public bool playOnAwake = true, enableEmission = true, loop = true;
		public float duration = 5f, startLifetime = 5f;
		public Color startColor = Color.white;
		float started = -1f, emitEnd;
		Particle[] particles = new Particle[0];

		/// <summary>
		/// Counts only what SetParticles stored, since nothing is emitted here, unlike Unity, where
		/// a playing system emits particles and this count grows.
		/// </summary>
		public int particleCount { get { return particles.Length; } }

		// Playing while it emits: until Stop, or for duration unless it loops.
		public bool isPlaying { get { return started >= 0f && Time.time < emitEnd; } }

		void OnEnable() { if (playOnAwake) Play(false); }
		void OnDisable() { started = -1f; particles = new Particle[0]; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) {
				if (p.isPlaying) continue;
				p.started = Time.time; p.emitEnd = p.loop ? float.PositiveInfinity : Time.time + p.duration;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem p in Family(true)) if (p.started >= 0f) p.emitEnd = Mathf.Min(p.emitEnd, Time.time);
		}

		// Alive while playing and for startLifetime after emission ends.
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Family(withChildren)) if (p.started >= 0f && Time.time < p.emitEnd + p.startLifetime) return true;
			return false;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles = new Particle[Mathf.Min(size, particles.Length)];
			System.Array.Copy(particles, this.particles, this.particles.Length);
		}

		ParticleSystem[] Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this }; }
	}
}
