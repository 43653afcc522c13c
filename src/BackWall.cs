using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackWall : MonoBehaviour {

    public Transform player;
    private Transform trans;
    private Vector3 vec = Vector3.zero;

    // Use this for initialization
    void Start () {
        trans = transform; // Transform is backwall
        StartCoroutine(Shift());
    }

    IEnumerator Shift()
    {
        yield return new WaitForSeconds(4.0f);
        trans.position = player.transform.position;
        // Moves 60 units along the wall's own right axis, starting from the player.
        trans.Translate(Vector3.right * 60) ;
        vec = trans.position;
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            // If the gap exceeds 60, the wall snaps to 60. For example, player x 100 and wall x
            // 170 becomes 160. y and z stay as first placed.
            if (trans.position.x - player.position.x > 60) // if moving towards direction player, if so, create new vector using player x coordinate plus 60 and assign transform position to that vector
            {
                vec.x = player.position.x + 60;
                trans.position = vec;
            }
        }
    }
}
