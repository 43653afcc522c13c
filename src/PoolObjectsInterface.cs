/*
 * Registers six prefabs with GameObjectPool on Start, so pooled copies of enemies and hit effects
 * can be handed out during play.
 */
using UnityEngine;

public class PoolObjectsInterface : MonoBehaviour {

	public GameObject enemy1, jill, parasite, bloodShot, bloodSplat, bloodHead, groungHit;

	// Use this for initialization
	void Start () {
		GameObjectPool.Initialize (bloodShot);
		GameObjectPool.Initialize (bloodHead);
		GameObjectPool.Initialize (enemy1);
		GameObjectPool.Initialize (jill);
		GameObjectPool.Initialize (parasite);
		GameObjectPool.Initialize (groungHit);
	}
}
