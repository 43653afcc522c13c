/*
 * Moves to the crash point, then plays a random crash clip from its AudioSource.
 */
using UnityEngine;

public class PlayCrashes : MonoBehaviour {

	public AudioClip[] crashes;

	AudioSource aSource;

	void Start () {
		aSource = GetComponent<AudioSource>();
	}

	public void PlaySound (Vector3 pos) {
		transform.position = pos;
		aSource.PlayOneShot(crashes[Random.Range(0, crashes.Length)]);
	}
}
