/*
 * Shows a muzzle flash mesh for 0.1 seconds per ShowMuzzle call, and hides it again by coroutine
 * and on every enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuzzleControl : MonoBehaviour {

	private MeshRenderer mr;

	// Use this for initialization
	void Start () {
		mr = GetComponent<MeshRenderer>();
	}

	void OnEnable(){
		// OnEnable runs before Start, so mr is still null the first time.
		if (mr) {
			mr.enabled = false;
		}
	}

	public void ShowMuzzle(){
		mr.enabled = true;
		StartCoroutine (Close ());
	}

	IEnumerator Close(){
		yield return new WaitForSeconds (0.1f);
		mr.enabled = false;
	}
	
}
