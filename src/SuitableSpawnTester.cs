using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps this spawn point in suitSpawns while its squared distance to the player lies between
/// minDist and maxDist and, unless allowBothSides, it is ahead of him (towards -x) or at most
/// backDist behind.
/// </summary>
public class SuitableSpawnTester : MonoBehaviour {

	public static List<Transform> suitSpawns = new List<Transform>();

	public static float minDist = 600;
	public static float maxDist = 3600;
	public static bool allowBothSides;
	public static float backDist = 1;

	Transform _transform;
	Transform player;

	void Start () {
		_transform = transform;
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update () {
		float dist = (_transform.position - player.position).sqrMagnitude;
		bool suitable = dist > minDist && dist < maxDist && (allowBothSides || _transform.position.x < player.position.x + backDist);
		if(suitable && !suitSpawns.Contains(_transform))
			suitSpawns.Add(_transform);
		else if(!suitable)
			suitSpawns.Remove(_transform);
	}

	void OnDisable () {
		suitSpawns.Remove(transform);
	}
}
