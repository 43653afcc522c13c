/*
 * Draws a forward laser sight with a LineRenderer, shown one second after each enable. Its end
 * stops at the first lmask hit within 15 units.
 */
using UnityEngine;
using System.Collections;

public class LaserFist : MonoBehaviour {

	LineRenderer lr;
	public LayerMask lmask;
	RaycastHit hit;
	Transform trans;

	public float dist;

	Vector3 newv = Vector3.zero;
	Vector3 orig = Vector3.zero;

	void Awake () {
		lr = GetComponent<LineRenderer>();
		trans = transform;

		// dist is read only here, so later changes don't alter the length drawn when nothing is
		// hit.
		orig.z = dist;
	}

	void OnEnable(){
		StartCoroutine (AcivateSight());
	}

	void OnDisable(){
		lr.enabled = false;
	}

	IEnumerator AcivateSight(){
		yield return new WaitForSeconds (1f);
		lr.enabled = true;
	}
	
	void Update () {

		if (Physics.Raycast(trans.position, trans.forward, out hit, 15f, lmask)){
			if (hit.collider){
				newv.z = hit.distance;
				lr.SetPosition (1, newv);
			}
		}
		else
			lr.SetPosition (1, orig);
	}
}
