/*
 * Spawns the explosion effect, hurts and pushes every rigidbody collider within expRad that is on
 * layer 14 and not tagged WormHead, then destroys the grenade.
 */
using UnityEngine;

public class GrenadeExp : MonoBehaviour {

	public GameObject explosion;
	public int time = 10;
	public float expRad = 6;
	public float expPow = 5000;

	void Start () {
	}

	public void Explode(){

		Instantiate (explosion, transform.position, Quaternion.identity);
		Collider[] cols = Physics.OverlapSphere(transform.position, expRad);
		foreach (Collider col in cols){
			if ((col) && (col.attachedRigidbody != null) && col.gameObject.layer == 14 && !col.transform.CompareTag("WormHead")) {
				// Health is found on the root object, so a body with several matching colliders in
				// range takes one hit per collider.
				col.transform.root.gameObject.GetComponent<BPHealthZpmbie>().DecreaseHealth(6,col.transform,1.3f,col.transform.position - transform.position,1);
				if(col.attachedRigidbody)
					col.attachedRigidbody.AddExplosionForce(expPow,transform.position, expRad, 0.3f);
			}
		}

		Destroy(gameObject);
	}

}
