/*
 * When enabled, turns this body randomly about its up axis and kicks it forward by force and
 * upward by half that; disabling resets its local pose.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoreThrow :MonoBehaviour {

    public float force;
    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        transform.Rotate(transform.up, Random.Range(0,360));
        rb.AddForce(transform.forward*force,ForceMode.Impulse);
        rb.AddForce(transform.up*force/2,ForceMode.Impulse);
    }

    void OnDisable()
    {
        transform.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }
}
