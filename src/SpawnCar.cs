using UnityEngine;

/// <summary>
/// The start of a lane: a car from the prefabs drives from here to the lane's end.
/// </summary>
public class SpawnCar : MonoBehaviour {

	public static float minSpawnTime = 2;
	public static float maxSpawnTime = 12;

	public GameObject[] cars;
	public Transform end;

	public void Spawn () {
		GameObject car = Instantiate(cars[Random.Range(0, cars.Length)], transform.position, transform.rotation);
		car.GetComponent<CarMove>().end = end;
	}
}
