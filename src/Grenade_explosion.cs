/*
 * A grenade that stays hidden until used. Once DetonateGreande is called, it falls under physics
 * and after time seconds spawns the explosion effect. It then damages or disables the lMask
 * colliders within expRad and returns itself to the pool.
 */
using UnityEngine;

public class Grenade_explosion : MonoBehaviour {
	public GameObject explosion;
	Collider[] colliders;
	Transform _transform;
	Rigidbody _rbody;
	public int time = 10;

	public float expRad=6F;
	public float expPow=5000F;

	float dist;

	public LayerMask lMask;

	void Start () {
		_transform = transform;
		_rbody = GetComponent<Rigidbody>();
		this.gameObject.SetActive(false);
	}	
	
	public void DetonateGreande () {
		_rbody.isKinematic = false;
		// Explode is called by name here, so renaming that method breaks detonation silently.
		Invoke ("Explode",time);
	}

	public void Explode(){	
		Instantiate(explosion, _transform.position, Quaternion.identity);
		colliders = Physics.OverlapSphere(_transform.position, expRad, lMask); 
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders[i]){
				if (colliders[i].gameObject.layer == 14){
				dist = Vector3.Distance (_transform.position,colliders[i].transform.position);
				if (colliders[i].gameObject.layer == 14 && !colliders[i].transform.CompareTag ("WormHead")){
					// Damage falls with distance as 6 times 2/dist, with the factor clamped to 0.1
					// to 1. At 4 units that gives 6*0.5=3, and anything within 2 units takes the
					// full 6.
					colliders[i].transform.root.gameObject.GetComponent<BPHealthZpmbie>().DecreaseHealth (6f*Mathf.Clamp(2F/dist,0.1f, 1f),colliders[i].transform,.4f,colliders[i].transform.position - _transform.position,1);
					}
				}
				else if (colliders[i].gameObject.layer == 20){
						colliders[i].GetComponent<CarMove>().EnablePhysics(false,false);
					}
			}


		}
		_rbody.isKinematic = true;
		ObjectPoolController.Instance.StartPutPool (_transform, 0f);
		}
	}
