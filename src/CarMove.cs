using UnityEngine;

/// <summary>
/// Drives a car straight down its lane and removes it at the lane's end. A crash hands it to its
/// Rigidbody.
/// </summary>
public class CarMove : MonoBehaviour {

	public bool isBig;
	public float speed = 12;
	public float crashTime = 5;

	[HideInInspector]
	public Transform end;

	bool crashed;
	Rigidbody rb;

	void Awake () {
		rb = GetComponent<Rigidbody>();
	}

	void Update () {
		if(crashed)
			return;
		transform.position += transform.forward * speed * Time.deltaTime;
		if(Vector3.Dot(end.position - transform.position, transform.forward) < 0)
			Destroy(gameObject);
	}

	/// <summary>
	/// Ends the drive as a crash: the car stops dead against something it can't push aside
	/// (stop), loses half its speed (slowDown), or else slides on with all of it.
	/// </summary>
	public void EnablePhysics (bool stop, bool slowDown) {
		crashed = true;
		rb.isKinematic = false;
		if(stop)
			rb.velocity = Vector3.zero;
		else if(slowDown)
			rb.velocity = transform.forward * speed / 2;
		else
			rb.velocity = transform.forward * speed;
		Destroy(gameObject, crashTime);
	}
}
