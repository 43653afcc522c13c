/*
 * A pickup box that starts spinning once AmmoGiven is called. It returns itself to the object pool
 * when the Player touches it, or after time seconds.
 */
using UnityEngine;
using System.Collections;

public class GrenadeBox : MonoBehaviour {

	Transform _transform;

	public 	int 	time;
	
	void Start () {
		_transform = transform;
	}

	public void AmmoGiven () {
		StartCoroutine(PutBackPool());
		StartCoroutine(RotateBox());
	}

	IEnumerator RotateBox(){
		while(true){
			yield return new WaitForEndOfFrame();
			_transform.Rotate (Vector3.up, 60f*Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.CompareTag("Player")){
			other.gameObject.GetComponent<PlayerControl>().AmmoReceived ();
			// This stops both the timeout and the rotation before pooling, so the timeout cannot
			// pool the box a second time.
			StopAllCoroutines();
			ObjectPoolController.Instance.StartPutPool (_transform, 0f);
		}
	}

	IEnumerator PutBackPool(){
		yield return new WaitForSeconds(time);
		StopAllCoroutines();
		ObjectPoolController.Instance.StartPutPool (_transform, 0f);
	}

}
