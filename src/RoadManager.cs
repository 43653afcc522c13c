using UnityEngine;

/// <summary>
/// While enabled, starts a car down one of its lanes every SpawnCar.minSpawnTime to
/// SpawnCar.maxSpawnTime seconds.
/// </summary>
public class RoadManager : MonoBehaviour {

	public SpawnCar[] lanes;

	float nextCar;

	void OnEnable () {
		nextCar = Time.time + Random.Range(SpawnCar.minSpawnTime, SpawnCar.maxSpawnTime);
	}

	void Update () {
		if(Time.time < nextCar)
			return;
		nextCar = Time.time + Random.Range(SpawnCar.minSpawnTime, SpawnCar.maxSpawnTime);
		lanes[Random.Range(0, lanes.Length)].Spawn();
	}
}
