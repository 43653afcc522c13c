using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy's health. It is full each time the enemy comes out of the pool; at zero the enemy
/// falls, is reported to the level, may give cash and ammo, and goes back to the pool.
/// </summary>
public class BPHealthZpmbie : MonoBehaviour {

	public float maxHealth = 10;
	public bool isBoss;
	public float putBackTime = 3;

	[HideInInspector]
	public float health;
	[HideInInspector]
	public bool isDead;

	LEVELCNTRL level;
	Rigidbody[] bodies;
	Vector3[] poses;

	void Awake () {
		level = (LEVELCNTRL)GameObject.FindObjectOfType(typeof(LEVELCNTRL));
		List<Rigidbody> found = new List<Rigidbody>();
		foreach(Transform t in transform){
			if(t.GetComponent<Rigidbody>())
				found.Add(t.GetComponent<Rigidbody>());
		}
		bodies = found.ToArray();
		poses = new Vector3[bodies.Length];
		for(int i = 0; i < bodies.Length; i++)
			poses[i] = bodies[i].transform.localPosition;
	}

	void OnEnable () {
		health = maxHealth;
		isDead = false;
		for(int i = 0; i < bodies.Length; i++){
			bodies[i].isKinematic = true;
			bodies[i].velocity = Vector3.zero;
			bodies[i].transform.localPosition = poses[i];
		}
		foreach(DetectCar dc in GetComponentsInChildren<DetectCar>())
			dc.isDead = false;
	}

	/// <summary>
	/// Returns true when the hit landed on a living enemy.
	/// </summary>
	public bool DecreaseHealth (float amount, Transform part, float force, Vector3 dir, int killer) {
		if(isDead)
			return false;
		health -= amount;
		if(health <= 0){
			Die(killer);
			Rigidbody rb = part.GetComponent<Rigidbody>();
			if(rb)
				rb.AddForce(dir.normalized * force, ForceMode.Impulse);
		}
		return true;
	}

	/// <summary>
	/// A car kills the enemy unless it is a boss, and a boss only when the car is big. Returns
	/// whether this enemy is a boss.
	/// </summary>
	public bool CarHit (Vector3 pos, bool bigCar, Transform hip) {
		if(!isBoss || bigCar)
			DecreaseHealth(health, hip, 1f, hip.position - pos, 0);
		return isBoss;
	}

	void Die (int killer) {
		isDead = true;
		GetComponent<AIScript>().Died();
		foreach(DetectCar dc in GetComponentsInChildren<DetectCar>())
			dc.isDead = true;
		foreach(Rigidbody rb in bodies)
			rb.isKinematic = false;

		RelayEvents.RemoveEnemy(RelayEvents.CurrentEvent.EnemyDied, transform, killer);

		if(Random.Range(0, LEVELCNTRL.moneyProb) == 0)
			PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + LEVELCNTRL.moneyAmount);
		if(level.giveAmmo && PlayerControl.hasGun && Random.Range(0, level.ammoProb) == 0)
			ObjectPoolController.Instance.GiveAmmo(transform.position);

		ObjectPoolController.Instance.StartPutPool(transform, putBackTime);
	}
}
