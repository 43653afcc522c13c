using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of copies of one prefab. The copies are made as the prefab is, active or not, so that
/// an active one runs its Start before it is first given out.
/// </summary>
public class GameObjectPool {

	const int size = 5;

	static Dictionary<GameObject, GameObjectPool> pools = new Dictionary<GameObject, GameObjectPool>();
	static Dictionary<GameObject, GameObjectPool> owners = new Dictionary<GameObject, GameObjectPool>();

	GameObject prefab;
	Queue<GameObject> free = new Queue<GameObject>();

	public static void Initialize (GameObject prefab) {
		if(prefab == null || pools.ContainsKey(prefab))
			return;
		GameObjectPool pool = new GameObjectPool();
		pool.prefab = prefab;
		pools[prefab] = pool;
		for(int i = 0; i < size; i++)
			pool.free.Enqueue(pool.Create());
	}

	GameObject Create () {
		GameObject obj = Object.Instantiate(prefab);
		owners[obj] = this;
		return obj;
	}

	/// <summary>
	/// Gives an inactive copy of the prefab, made anew when every copy is out.
	/// </summary>
	public static GameObject Take (GameObject prefab) {
		Initialize(prefab);
		GameObjectPool pool = pools[prefab];
		GameObject obj = pool.free.Count > 0 ? pool.free.Dequeue() : pool.Create();
		obj.SetActive(false);
		return obj;
	}

	public static void Put (GameObject obj) {
		obj.transform.parent = null;
		obj.SetActive(false);
		owners[obj].free.Enqueue(obj);
	}
}
