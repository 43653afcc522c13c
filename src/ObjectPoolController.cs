using UnityEngine;
using System.Collections;

/// <summary>
/// Gives the level's enemies, effects, grenades and ammo boxes out of their pools and puts them
/// back.
/// </summary>
public class ObjectPoolController : MonoBehaviour {

	public static ObjectPoolController Instance;

	/// <summary>
	/// Enemy prefabs by type, 0 to 12.
	/// </summary>
	public GameObject[] zombies;
	public GameObject[] gunBloods;
	public GameObject groundShot, bulletLineFriend, grenade, ammoBox;

	public float effectTime = 1f;

	void Awake () {
		Instance = this;
		foreach(GameObject z in zombies)
			GameObjectPool.Initialize(z);
		foreach(GameObject b in gunBloods)
			GameObjectPool.Initialize(b);
		GameObjectPool.Initialize(groundShot);
		GameObjectPool.Initialize(bulletLineFriend);
		GameObjectPool.Initialize(grenade);
		GameObjectPool.Initialize(ammoBox);
	}

	GameObject Place (GameObject prefab, Vector3 pos, Quaternion rot) {
		GameObject obj = GameObjectPool.Take(prefab);
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		return obj;
	}

	/// <summary>
	/// The enemy comes inactive; the caller activates it.
	/// </summary>
	public GameObject GiveZombie (Vector3 pos, Quaternion rot, int type) {
		return Place(zombies[type], pos, rot);
	}

	void ShowEffect (GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) {
		GameObject effect = Place(prefab, pos, rot);
		effect.transform.parent = parent;
		effect.SetActive(true);
		StartPutPool(effect.transform, effectTime);
	}

	public void GiveGunBlood (Vector3 pos, Quaternion rot, Transform parent, int type) {
		ShowEffect(gunBloods[type], pos, rot, parent);
	}

	public void GiveGroundShot (Vector3 pos, Quaternion rot) {
		ShowEffect(groundShot, pos, rot, null);
	}

	public void GiveBulletLineFriend (Vector3 pos, Quaternion rot) {
		ShowEffect(bulletLineFriend, pos, rot, null);
	}

	public Rigidbody GiveGrenade (Vector3 pos, Quaternion rot) {
		GameObject gren = Place(grenade, pos, rot);
		gren.SetActive(true);
		gren.GetComponent<Grenade_explosion>().DetonateGreande();
		return gren.GetComponent<Rigidbody>();
	}

	public void GiveAmmo (Vector3 pos) {
		GameObject box = Place(ammoBox, pos, Quaternion.identity);
		box.SetActive(true);
		StartCoroutine(StartAmmo(box.GetComponent<GrenadeBox>()));
	}

	IEnumerator StartAmmo (GrenadeBox box) {
		// The box keeps its transform from its own Start, which runs on the frame after it shows.
		yield return null;
		box.AmmoGiven();
	}

	public void StartPutPool (Transform t, float delay) {
		StartCoroutine(PutPool(t, delay));
	}

	IEnumerator PutPool (Transform t, float delay) {
		yield return new WaitForSeconds(delay);
		GameObjectPool.Put(t.gameObject);
	}
}
