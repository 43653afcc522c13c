/*
 * A melee weapon part measures its own velocity every frame. When it touches a collider on layer
 * 14 while the player's allowHit flag is set, it applies damage and plays blood and sound effects.
 */
using UnityEngine;

public class MeleeHit : MonoBehaviour {
	
	private Transform _transform;
	private Rigidbody rb;

	Vector3 oldpos;
	Vector3 newpos;
	Vector3 media;

	Vector3 velocity;

	PlayerControl pc;

	public GameObject[] bloods;

	public AudioClip[] hits;
	AudioSource asource;
	private GameObject bloodTrans;

	public float dama;
	public float force;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		rb = GetComponent<Rigidbody> ();
		oldpos = transform.position;
		pc = transform.root.GetComponent<PlayerControl> ();
		asource = transform.root.GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		newpos = _transform.position;
		media = newpos - oldpos;
		// Velocity is this frame's displacement divided by frame time, so moving 0.2 units in 0.02
		// s gives 10 units/s. It is passed to DecreaseHealth and also orients the blood effect.
		velocity = media / Time.deltaTime;
		oldpos = newpos;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 14 && pc.allowHit == true){
			// Clearing the flag before dealing damage lets each swing hit at most once, until
			// allowHit is set true again.
			pc.allowHit = false;
			// Blood and a random hit clip appear only when DecreaseHealth returns true.
			if (other.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth (dama, other.transform, force, velocity, 1)) {
				Instantiate (bloods [0], other.transform.position, Quaternion.LookRotation (velocity));
				asource.PlayOneShot (hits [Random.Range(0, hits.Length)]);
			}
		}
	}
}
