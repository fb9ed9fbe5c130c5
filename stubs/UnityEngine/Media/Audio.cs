// Stand-in for UnityEngine's audio: clips have a length, sources keep time while "playing"; nothing is heard.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name; c.length = lengthSamples / (float)frequency;
			return c;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		[SerializeField] float m_Volume = 1f;
		public bool loop, mute;
		public bool playOnAwake = true;
		float started = -1f;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

		// From Play until the clip's length has passed (in real time), unless it loops; Stop ends it.
		public bool isPlaying {
			get { return started >= 0f && clip != null && (loop || Time.realtimeSinceStartup - started < clip.length); }
		}

		void OnEnable() { if (playOnAwake && clip != null) Begin(); }
		void OnDisable() { Stop(); }

		// A disabled source does not play, as in the engine.
		public void Play() { if (isActiveAndEnabled) Begin(); }

		void Begin()
		{
			started = Time.realtimeSinceStartup;
			if (clip != null) Host.SoundsPlayed.Add(clip);
		}

		public void Stop() { started = -1f; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
