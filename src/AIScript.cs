using UnityEngine;

/// <summary>
/// An enemy's mind: its weapon, its speeds, and whether it hunts the player. A hunter walks up to
/// the player and stays at arm's length.
/// </summary>
public class AIScript : MonoBehaviour {

	public enum curGun { none, ak47, rocket }
	public enum meleeWeps { stick, knife, bat, doubleknife, sledge, ak }

	public curGun gun;
	public meleeWeps melee;
	public float shootMaxRange = 20;
	public int accuracy = 50;
	public float armLength = 1.2f;

	float speed;
	float panicSpeed;
	bool followPlayer;
	bool dead;
	Transform _transform;
	Transform player;
	Animator anim;

	void Awake () {
		_transform = transform;
		anim = GetComponent<Animator>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	public void SetPanicSpeed (float min, float max) {
		panicSpeed = Random.Range(min, max);
	}

	public void SetMelee (meleeWeps wep) {
		melee = wep;
	}

	public void SetGun (curGun newGun) {
		gun = newGun;
	}

	public void OnCreate (float newSpeed, int kills) {
		speed = newSpeed;
		dead = false;
	}

	/// <summary>
	/// The enemy hunts the player with a chance of 1 in prob.
	/// </summary>
	public void SetFollowPlayer (int prob) {
		followPlayer = Random.Range(0, prob) == 0;
	}

	public void Died () {
		dead = true;
		anim.SetFloat("speed", 0);
	}

	void Update () {
		if(dead || !followPlayer)
			return;
		Vector3 toPlayer = player.position - _transform.position;
		toPlayer.y = 0;
		if(toPlayer.magnitude > armLength){
			_transform.rotation = Quaternion.LookRotation(toPlayer);
			_transform.position = Vector3.MoveTowards(_transform.position, player.position - toPlayer.normalized * armLength, speed * Time.deltaTime);
			anim.SetFloat("speed", speed);
		}
		else
			anim.SetFloat("speed", 0);
	}
}
