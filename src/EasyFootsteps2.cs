/*
 * Plays footstep sounds from movement. Each physics step adds the distance moved, scaled by speed,
 * to a progress value. When progress reaches 1, a ray from the current leg picks a clip by the tag
 * of the surface it hits. Optional jump and land sounds come from ground checks compared across
 * steps. When they are on, footsteps play only while grounded. Each EFTag pairs one tag with its
 * clips.
 */
using System;
using UnityEngine;

public class EasyFootsteps2 : MonoBehaviour
{
    private AudioSource source;
    public Transform Leg1;
    public Transform Leg2;
    public LayerMask layers;

    public EFTag[] footsteps;

    private float curSpeed;
    private Vector3 lastFramePos = new Vector3(0f, 0f, 0f);
    public float speed = 2f;
    public bool resetOnStop = true;

    public float raycastLength = 1f;

    private int curLeg = 1;
    private Vector3 downPos;
    private float curProgress;

    public bool useJumpAndLandSounds = false;
    public Transform[] groundCheckPos;
    public LayerMask groundLayers;
    bool grounded = true;
    bool groundedLast = true;
    public float groundCheckLength = 0.1f;
    public AudioClip[] jumpSounds;
    public AudioClip[] landSounds;

    void Start()
    {
        lastFramePos = transform.position;
        // Down is taken once from the rotation at start, so later rotation does not change the
        // rays.
        downPos = transform.TransformDirection(Vector3.down);

        source = GetComponent<AudioSource>();
        if (source == null)
        {
            Debug.LogError("Easy Footsteps 2 needs an audiosource!");
        }

        if (useJumpAndLandSounds && groundCheckPos.Length <= 0)
        {
            Debug.LogError("Disabling J&L sounds. No ground check positions specified.");
            useJumpAndLandSounds = false;
        }

        if (Leg1 == null)
        {
            Debug.LogError("Leg 1 is not assigned!");
            // Disabling stops FixedUpdate, so no ray uses a null leg.
            enabled = false;
        }

        if (Leg2 == null)
        {
            Debug.LogError("Leg 2 is not assigned!");
            enabled = false;
        }
    }

    void FixedUpdate()
    {
        float mag = ((transform.position) - lastFramePos).magnitude;
        // The deltaTime in this line and the next cancels, so progress grows by distance over
        // speed. For example, with speed 2 and 0.1 moved per step, progress grows by 0.05 per
        // step, so a footstep plays every 20 steps.
        curSpeed = mag / speed / Time.fixedDeltaTime;

        curProgress += curSpeed * Time.fixedDeltaTime;

        if (useJumpAndLandSounds)
        {
            bool _grounded = false;
            // Any single hit from the check points counts as grounded.
            for (int i = 0; i < groundCheckPos.Length; i++)
            {
                if (Physics.Raycast(groundCheckPos[i].position, downPos, groundCheckLength, groundLayers))
                {
                    _grounded = true;
                    break;
                }
            }

            grounded = _grounded;

            // The previous and current grounded states are compared. Leaving the ground plays a
            // jump sound, and touching down plays a land sound.
            if (groundedLast && !grounded)
            {//player jumped
                source.PlayOneShot(jumpSounds[UnityEngine.Random.Range(0, jumpSounds.Length)]);
            }

            if (!groundedLast && grounded)
            {//player landed
                source.PlayOneShot(landSounds[UnityEngine.Random.Range(0, landSounds.Length)]);
            }

            groundedLast = grounded;
        }

        if (curProgress >= 1f)
        {
            // Any progress beyond 1 is discarded, not carried into the next stride.
            curProgress = 0f;
            if (useJumpAndLandSounds)
            {
                if (grounded)
                {
                    Footstep();
                }
            }
            else
            {
                Footstep();
            }
            
        }

        // Below this speed the object counts as stopped. With resetOnStop, the first step after
        // stopping needs a full stride.
        if (curSpeed < 0.01f)
        {
            if (resetOnStop)
            {
                curProgress = 0f;
            }
        }

        lastFramePos = transform.position;
    }

    private void Footstep()
    {
        RaycastHit hit;

        // Legs alternate on each call.
        if (curLeg == 1)
        {
            Physics.Raycast(Leg1.position, downPos, out hit, raycastLength, layers);
            curLeg = 2;
        }
        else
        {
            Physics.Raycast(Leg2.position, downPos, out hit, raycastLength, layers);
            curLeg = 1;
        }

        // A missed ray leaves hit at its default with no collider, so no sound plays.
        if (hit.collider != null)
        {
            // Every entry with a matching tag plays, so duplicate tags play several clips at once.
            foreach(EFTag ef in footsteps)
            {
                if(ef.tag == hit.collider.tag)
                {
                    if(ef.sounds.Length > 0)
                    {
                        source.PlayOneShot(ef.sounds[UnityEngine.Random.Range(0, ef.sounds.Length)]);
                    }
                    else
                    {
                        Debug.LogWarning("Tag " + ef.tag + " is missing footstep sounds!");
                    }
                }
            }
        }
    }
}

[Serializable]
public class EFTag
{
    public AudioClip[] sounds;
    public string tag;

    public EFTag(AudioClip[] snd , string t)
    {
        this.sounds = snd;
        this.tag = t;
    }
}
