using UnityEngine;
using UnityEngine.EventSystems;
public class cameraCNTRL : MonoBehaviour
{

    // The smoothing co-efficient to use if the camera can see the player
    public float smooth;

    // How high should the camera be above the character
    public float upwards;

    // How far behind the character should the camera be
    public float backwards;
    public Transform player;
    public Transform head;
    Vector3 pos;
    Transform _transform;
    float dist;
    RaycastHit hit;
    Vector3 camVec;
    public LayerMask lMask;

    void Start()
    {
        _transform = transform;

        // The ray length from the offset vector; Died sets it again for its new offset.
        dist = (player.up * upwards - player.forward * backwards).magnitude;
    }
    void LateUpdate()
    {
        camVec = player.up * upwards - player.forward * backwards;

        // Cast a ray from the player to a point behind + above the player
        if (Physics.Raycast(player.position,camVec, out hit, dist, lMask))
        {
            pos = hit.point;


        }
        else
        {
            pos = player.position + camVec;
        }
        // Go towards the alternative above and behind position
        _transform.position = Vector3.Lerp(_transform.position, pos, Time.deltaTime * smooth);

        // Make the camera look directly at the player so that the character is always in the center of the screen
        _transform.LookAt(head);
    }

    /// <summary>
    /// On death it pulls one unit further up and back and follows five times slower.
    /// </summary>
    public void Died()
    {
        upwards++;
        backwards++;
        smooth /= 5;
        dist = (player.up * upwards - player.forward * backwards).magnitude;
    }
}
