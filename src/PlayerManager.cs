using UnityEngine;

/// <summary>
/// The player's health. At zero the player dies once and the game is over.
/// </summary>
public class PlayerManager : MonoBehaviour {

	public static int max_health = 90;

	[HideInInspector]
	public float health;

	bool dead;

	void Awake () {
		health = max_health;
	}

	/// <summary>
	/// Returns true when this hit killed the player.
	/// </summary>
	public bool InjectDamage (Vector3 dir, float amount) {
		if(dead)
			return false;
		health -= amount;
		if(health > 0)
			return false;
		dead = true;
		GetComponent<PlayerControl>().Died();
		Camera.main.GetComponent<cameraCNTRL>().Died();
		((GameManager)GameObject.FindObjectOfType(typeof(GameManager))).GameOver();
		return true;
	}
}
