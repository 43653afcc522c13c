/*
 * Starts its Animator at a random speed between 3.3 and 4 and sets runType to 1.
 */
using UnityEngine;

public class Photo_Animator : MonoBehaviour {
    void Start()
    {
        GetComponent<Animator>().SetFloat("speed", Random.Range(3.3f, 4f));
        GetComponent<Animator>().SetFloat("runType", Random.Range(1f, 1f));
    }

    void Update()
    {

    }
}
