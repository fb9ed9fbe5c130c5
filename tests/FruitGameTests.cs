// The fruit game: spawning, the kill volume, bombs and bullets, and slicing by tap.
using UnityEngine;
using Xunit;

/// <summary>
/// Two tests sharing one setup; BuildGame must run first, since it makes the camera, the gesture
/// object and the fruit prefab the tests spawn or instantiate.
/// </summary>
public class FruitGameTests : SmallScene
{
	/// <summary>
	/// Set by BuildGame and null until it runs.
	/// </summary>
	GameObject fruitPrefab;

	// A fruit prefab with two slice prefabs and a cut effect, and a main camera and FingerGestures in the scene.
	void BuildGame()
	{
		MainCamera();
		Make("FingerGestures").AddComponent<FingerGestures>();
		fruitPrefab = new GameObject("Apple");
		fruitPrefab.AddComponent<BoxCollider>();
		fruitPrefab.AddComponent<Rigidbody>();
		Fruit fruit = fruitPrefab.AddComponent<Fruit>();
		fruit.children = new[] { Slice("AppleLeft"), Slice("AppleRight") };
		// The cut effect and both slices are made prefabs before the fruit itself.
		fruit.cutEffect = Host.MakePrefab(new GameObject("Splat"));
		Host.MakePrefab(fruitPrefab);
	}

	/// <summary>
	/// Each slice gets a collider and a rigidbody, like the fruit.
	/// </summary>
	static GameObject Slice(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>();
		return Host.MakePrefab(go);
	}

	[Fact]
	public void FruitSpawnsFallsAndBombsAndBulletsFly()
	{
		BuildGame();
		// One fruit after the first step, still one at 0.9 s later, two by 1.1 s.
		FruitSpawner spawner = Make("Spawner", null, 1f, 1f).AddComponent<FruitSpawner>();
		spawner.fruitParts = new[] { fruitPrefab };
		Host.Step();
		Assert.Equal(1, spawner.transform.childCount);
		Host.Run(0.9f);
		Assert.Equal(1, spawner.transform.childCount);
		Host.Run(0.2f);
		Assert.Equal(2, spawner.transform.childCount);
		FruitKillVolume volume = Box("KillVolume", 0f, -4f).AddComponent<FruitKillVolume>();
		Fruit fruit = spawner.GetComponentInChildren<Fruit>();
		volume.SendMessage("OnTriggerEnter", fruit.GetComponent<Collider>());
		// Fed its own collider, the volume ignores it and survives; only the fruit is destroyed.
		volume.SendMessage("OnTriggerEnter", volume.GetComponent<Collider>());	// not a fruit
		Host.Step();
		Assert.True(fruit == null && volume != null);
		Assert.Contains("Destroying fruit that fell into the kill volume", Host.Log);

		Bomb bomb = Make("Bomb").AddComponent<Bomb>();
		bomb.targetPosition = new Vector3(3f, 1f, 0f);
		Bullet bullet = Make("Bullet").AddComponent<Bullet>();
		Host.Step(7);
		// The bomb moves evenly: 7 of 21 steps puts it a third of the way from the origin to (3,
		// 1, 0).
		Near(new Vector3(1f, 1f / 3f, 0f), bomb.transform.position);
		Host.Step(14);
		Near(bomb.targetPosition, bomb.transform.position);
		bomb.SendMessage("CleanUp");
		Host.Step(39);
		Assert.True(bomb == null);
		// Sixty steps after it was made the bullet is at z ≈ 1.6, and it is destroyed within two
		// more.
		Near(new Vector3(0f, 0f, 1.6f), bullet.transform.position, 0.03f);
		Host.Step(2);
		Assert.True(bullet == null);
		NoErrors();
	}

	[Fact]
	public void TapSlicesOnlyTheFruitItHits()
	{
		BuildGame();
		GameObject bowl = Make("Bowl");
		// The fruit gets an upward velocity of 3 and a parent, both of which its pieces are
		// expected to share.
		Fruit fruit = ((GameObject)Object.Instantiate(fruitPrefab, new Vector3(-1f, 2f, 0f), Quaternion.identity)).GetComponent<Fruit>();
		fruit.transform.parent = bowl.transform;
		fruit.GetComponent<Rigidbody>().velocity = new Vector3(0f, 3f, 0f);
		GameObject resting = (GameObject)Object.Instantiate(fruitPrefab, new Vector3(1f, 2f, 0f), Quaternion.identity);
		resting.SetActive(false);
		Host.Step();

		Tap(new Vector2(10f, 10f));
		Tap(resting);	// an inactive fruit takes no taps
		Assert.True(fruit != null && resting != null);
		Assert.Equal(1, bowl.transform.childCount);

		Tap(fruit.gameObject);
		Assert.True(fruit == null);
		// The fruit is replaced by three children of the bowl: two slices and the splat, all at
		// the fruit's position.
		Assert.Equal(3, bowl.transform.childCount);
		foreach (Transform piece in bowl.transform) {
			Near(new Vector3(-1f, 2f, 0f), piece.position);
			if (piece.name == "Splat(Clone)") Near(Vector3.one * 0.001f, piece.localScale, 1e-6f);
			else Assert.Equal(new Vector3(0f, 3f, 0f), piece.GetComponent<Rigidbody>().velocity);
		}
		Tap(new Vector2(10f, 10f));	// the sliced fruit no longer listens
		NoErrors();
	}
}
