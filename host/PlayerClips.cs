// Stands in for the player's animation clips and their events: while the Animator has hitPressed,
// each swing calls SetAllowHit(1), carries the melee weapons through the space in front of the
// player, then calls SetAllowHit(0); after the "grenade" trigger the throw calls ThrowGrenade.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerClips : MonoBehaviour
{
    public const float SwingTime = 0.15f, ThrowTime = 0.3f, Reach = 1.1f;

    PlayerControl pc;
    Animator anim;
    GameObject[] melee;
    readonly Dictionary<GameObject, Vector3> rest = new Dictionary<GameObject, Vector3>();
    float swing = -1, throwAt = -1;

    void Start()
    {
        pc = GetComponent<PlayerControl>();
        anim = GetComponent<Animator>();
        melee = new[] { pc.batWep, pc.hammerLWep, pc.hammerRWep, pc.fireExting, pc.axe, pc.tomaLeft, pc.tomaRight, pc.sword };
        foreach (var w in melee) rest[w] = w.transform.localPosition;
    }

    void Update()
    {
        if (anim.GetBool("grenade"))
        {
            anim.ResetTrigger("grenade");
            throwAt = Time.time + ThrowTime;
        }
        if (throwAt >= 0 && Time.time >= throwAt)
        {
            throwAt = -1;
            pc.ThrowGrenade();
        }
        if (swing < 0 && anim.GetBool("hitPressed"))
        {
            swing = 0;
            pc.SetAllowHit(1);
        }
        if (swing < 0) return;
        swing += Time.deltaTime;
        float done = Mathf.Clamp01(swing / SwingTime), angle = (90 - 180 * done) * Mathf.Deg2Rad;
        foreach (var w in melee)
            w.transform.localPosition = new Vector3((float)Math.Sin(angle) * Reach, 1.1f, (float)Math.Cos(angle) * Reach);
        if (done < 1) return;
        pc.SetAllowHit(0);
        foreach (var w in melee) w.transform.localPosition = rest[w];
        swing = -1;
    }
}
