using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the enemies of the level until they die or are hidden.
/// </summary>
public class Radar : MonoBehaviour {

	public static Radar Instance;

	[HideInInspector]
	public List<Transform> enemies = new List<Transform>();

	void Awake () {
		Instance = this;
	}

	public void GotNewEnemy (GameObject enemy) {
		enemies.Add(enemy.transform);
	}

	void Update () {
		enemies.RemoveAll(e => !e.gameObject.activeInHierarchy || e.GetComponent<BPHealthZpmbie>().isDead);
	}
}
