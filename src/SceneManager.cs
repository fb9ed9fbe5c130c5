/*
 * Holds a table that maps each SceneId to a SimpleSpawner. It activates a scene by telling the
 * matching spawner to load its level, and the AR path also turns off cameras under that spawner.
 * At Start it tears down every spawner's content.
 */
using UnityEngine;
using System;

public class SceneManager : TypedSingleton<SceneManager> {
	public AudioSource musicSource;
	public AudioClip[] defaultMusic;
	public AudioClip paintingMusic;
	
	public enum SceneId {
		MMCHLivingRoom,
		MMCHKitchen,
		MMCHGarden,
		DocER,
		DocWR,
		CreativityStudio,
		SofiaBedroom,
		SofiaLab,
		VaticanIntro
	}
	
	public SceneId currentlySelectedScene;
	public SceneId lastActiveClubhouseScene;
	
	[System.Serializable]
	public class SceneDescription {
		public SceneId sceneId;
		public SimpleSpawner spawner;
		public AudioClip[] sceneMusic;
	}
	
	public SceneDescription[] sceneDescriptions;

	public bool isExamRoom = true;

	// Use this for initialization
	void Start () {

		DeactivateAll();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Swaps between the living room and the kitchen, and any other current value becomes the
	/// living room.
	/// </summary>
	public void SwitchLivingRoomKitchen() {
		currentlySelectedScene = currentlySelectedScene == SceneId.MMCHLivingRoom ? SceneId.MMCHKitchen : SceneId.MMCHLivingRoom;
	}
	
	public void ActivateSceneAndCamera(SceneId id) {
		
		// Every description whose id matches is spawned, so duplicate ids would spawn more than
		// once.
		foreach (SceneDescription scene in sceneDescriptions) {
			
			bool isActive = (scene.sceneId == id);
			
			if (isActive) {
		
				// True only if the spawner had nothing loaded; the load itself runs later in a
				// coroutine.
				bool didNotExist = scene.spawner.SpawnMe();
			
				AudioClip audioClip = null;
				
				if ((didNotExist) && (audioClip)) {
					musicSource.clip = audioClip;
					musicSource.Play();
				}
			}

		}
	}
	
	public void ActivateSceneForAR(SceneId id) {
		
		Debug.Log("Activating Scene");
		
		foreach (SceneDescription scene in sceneDescriptions) {
			
			bool isActive = (scene.sceneId == id);
			
			if (isActive) {

				scene.spawner.SpawnMe();
				
				// disable our camera
				Camera[] cameras = scene.spawner.GetComponentsInChildren<Camera>();
				// Called with no arguments, GetComponentsInChildren returns only active cameras
				// under the spawner.
				foreach (Camera camera in cameras) {
					camera.enabled = false;
				}
					
			}

		}
	}
	
	public void DeactivateAll() {

		foreach (SceneDescription scene in sceneDescriptions) {
			
			// Descriptions that have no spawner assigned are skipped.
			if (scene.spawner) {
				scene.spawner.DestroyMe();
			}
		}
	
		if (musicSource) {
			// The MusicEnabled preference reads as 1, meaning on, when it has never been stored.
			int musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1);
			
			if (musicEnabled != 0) {
			

				
			}
		}
	
	}

}
