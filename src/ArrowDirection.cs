using UnityEngine;
using UnityEngine.UI;

// Used for pointing towards the gas mask
public class ArrowDirection : MonoBehaviour {
    public Transform player;

    private Image arrow;
    private Vector3 vec = Vector3.zero;

    // Use this for initialization
    void Start () {
        arrow = GetComponent<Image>(); // The arrow point used for aiming towards
    }
	
	// Update is called once per frame
	void Update () {
        // Player yaw becomes the arrow's roll, offset by 180. A yaw of 90 gives z = -90.
        vec.z = player.rotation.eulerAngles.y - 180f;
        arrow.rectTransform.eulerAngles = vec;
    }
}
