/*
 * Trigger on a zombie body part. Contact with layer 20 reports the hit to bpzombie, sets the car's
 * physics from the zombie and car sizes, spawns blood, and plays a crash at hip. Contact with
 * layer 23 only reports the hit.
 */
using UnityEngine;

public class DetectCar : MonoBehaviour
{
    public Transform hip;
    private PlayCrashes playCrash;
    public bool isDead;
    public GameObject[] bloods;
    public BPHealthZpmbie bpzombie;
    public bool isBig;
    private CarMove cm;
    // Start is called before the first frame update
    void Start()
    {
        // Requires an object named "CARAUDIO" carrying PlayCrashes.
        playCrash = GameObject.Find("CARAUDIO").GetComponent<PlayCrashes>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer==20)
        {

            if(!isDead)
            {
                cm = other.GetComponent<CarMove>();
                bool isBoss = bpzombie.CarHit(other.transform.position,cm.isBig, hip);
                // A big zombie calls EnablePhysics(true, false). A small car hitting a boss does
                // so only on a 0 from Range(0, 2), which is half the time. Every other case always
                // calls it with (false, false).
                if (isBig)
                {
                    other.GetComponent<CarMove>().EnablePhysics(true, false);
                }
                else if(!cm.isBig && isBoss)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        other.GetComponent<CarMove>().EnablePhysics(false, false);
                    }
                }
                else
                {
                    other.GetComponent<CarMove>().EnablePhysics(false, false);
                }
                
                Instantiate(bloods[Random.Range(0, bloods.Length)], hip.position, Quaternion.identity);
            }
            // The crash sound plays even when the zombie is already dead.
            playCrash.PlaySound(hip.position);
        }
        else if (!isDead && other.gameObject.layer == 23)
        {
            bpzombie.CarHit(other.transform.position, false, hip);
        }
    }
}
