// Stand-in for NGUI's NGUITools, with the app's customised sound helpers (PlaySoundRandom, PlayDialog, PlayDialogRandom, StopDialog).
using UnityEngine;

public static class NGUITools
{
	static bool mLoaded;
	static float mGlobalVolume = 1f;
	// Sounds play on "NGUI Sound", voice-over on "NGUI Dialog": one AudioSource each, made when first needed.
	static AudioSource mSound, mDialog;

	static NGUITools() { Host.Resetting += () => mLoaded = false; }

	// Kept in PlayerPrefs under "Sound", 1 when unset.
	public static float soundVolume
	{
		get
		{
			if (!mLoaded) { mLoaded = true; mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f); }
			return mGlobalVolume;
		}
		set
		{
			if (mLoaded && mGlobalVolume == value) return;
			mLoaded = true;
			mGlobalVolume = value;
			PlayerPrefs.SetFloat("Sound", value);
		}
	}

	static AudioSource Source(ref AudioSource source, string name)
	{
		if (source == null)
		{
			GameObject go = new GameObject(name);
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		return source;
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

	// Pitch is accepted and not applied: nothing is heard.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		AudioSource source = Source(ref mSound, "NGUI Sound");
		source.clip = clip;
		source.volume = volume;
		source.Play();
		return source;
	}

	public static void PlaySoundRandom(AudioClip[] clips)
	{
		if (clips != null && clips.Length > 0) PlaySound(clips[Random.Range(0, clips.Length)]);
	}

	// One voice-over at a time: a new dialog stops the one playing.
	public static void PlayDialog(AudioClip clip)
	{
		AudioSource source = Source(ref mDialog, "NGUI Dialog");
		source.Stop();
		if (clip == null) return;
		source.clip = clip;
		source.volume = soundVolume;
		source.Play();
	}

	public static void PlayDialogRandom(AudioClip[] clips)
	{
		if (clips != null && clips.Length > 0) PlayDialog(clips[Random.Range(0, clips.Length)]);
	}

	public static void StopDialog()
	{
		if (mDialog != null) mDialog.Stop();
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	// The copy keeps the prefab's local position, rotation and scale and its name (no "(Clone)").
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			go.layer = parent.layer;
		}
		return go;
	}

	public static T[] FindActive<T>() where T : Component { return Object.FindObjectsOfType<T>(); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "";
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null) return false;
		for (; child != null; child = child.parent) if (child == parent) return true;
		return false;
	}

	// Widgets cache nothing about their parents here, so there is nothing to mark.
	public static void MarkParentAsChanged(GameObject go) { }

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
