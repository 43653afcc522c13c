/*
 * Applies car-impact damage to the player when a collider on layer 20 enters its trigger, and
 * plays a crash sound at the player's position for each hit it handles. isDead stops further hits
 * from being handled once one has been fatal.
 */
using UnityEngine;

public class PlayerDetectCar : MonoBehaviour {
    bool isDead;
    PlayCrashes playCrash;
    void Start()
    {
        playCrash = GameObject.Find("CARAUDIO").GetComponent<PlayCrashes>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 20)
            if (!isDead)
            {
                if (other.GetComponent<CarMove>().isBig)
                {
                    isDead = true;
                    GetComponent<PlayerManager>().InjectDamage(Vector3.forward, 9999);
                }
                else if (GetComponent<PlayerManager>().InjectDamage(Vector3.forward, (PlayerManager.max_health/3f) + 7f))
                {
                    isDead = true;
                }
                else
                {
                    other.GetComponent<CarMove>().EnablePhysics(false, true);
                }
                playCrash.PlaySound(transform.position);
            }
    }
}
