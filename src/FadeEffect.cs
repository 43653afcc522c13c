/*
 * Deactivates its object "time" seconds after each enable, using a coroutine started in OnEnable,
 * so each re-enable starts a new countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeEffect : MonoBehaviour
{
    public float time;
    private Animation anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animation>();
    }

   

    private void OnEnable()
    {
        StartCoroutine(DisableThis());
    }

    IEnumerator DisableThis()
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }
}
