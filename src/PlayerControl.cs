/*
 * Moves the player with a CharacterController driven by the static Joystick input and feeds the
 * smoothed input to the Animator. It runs melee or gun combat for the weapon chosen from a digit
 * string saved in PlayerPrefs. Melee attacks start and stop from a 0.2 s distance poll against
 * LEVELCNTRL.enmiesTrans, while guns raycast from aimTarget every frame and start the Fire
 * coroutine when an object on layer 14 is in line. Each weapon switch runs the old weapon's DeSet
 * method and then the new weapon's Set method; these set isMelee, the gun range, the ammo label
 * and the aim IK coroutine. Grenade count and sensitivity persist in PlayerPrefs, while gun ammo
 * lives in static fields that Start resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


public class PlayerControl : MonoBehaviour
{

    Animator anim;
    [HideInInspector]
    public enum Weapon { bat, twoHammers, fireExt, ak47, shotgun, axe, tomas, sword, rifle }
    /// <summary>
    /// Yaw is seeded from the starting rotation in Start.
    /// </summary>
    float pitch, yaw;
    Vector3 oRotation;
    Quaternion eulerRotYaw;
    Transform myTransform;
    public float senssi;
    /// <summary>
    /// Rate passed to Mathf.Lerp each frame to ease the animator's movement floats toward the
    /// joystick values.
    /// </summary>
    public float moveSmooth;
    float horMov, vertMov;
    /// <summary>
    /// hitType is the attack animation index sent to the Animator; prevHitType holds the last value
    /// chosen.
    /// </summary>
    IEnumerator hitCRT;
    int hitType, prevHitType;
    [HideInInspector]
    public bool allowHit;
    /// <summary>
    /// Anything assigned in the Inspector stays at the front; SetWeapons appends the unlocked
    /// weapons after it, and wepsIdx indexes into this list.
    /// </summary>
    public List<Weapon> weps;
    int wepsLength, wepsIdx;
    [HideInInspector]
    public Weapon curWep;
    public GameObject batWep, hammerLWep, hammerRWep, fireExting, axe, tomaRight, tomaLeft, sword, rifle, shotgun;
    bool dead;
    PlayerFire pFire;
    int grenadeAmmo;
    Button grenBtn;
    public GameObject gren;
    Transform grenTrans;
    Vector3 oldpos, newpos, media, velocity;
    /// <summary>
    /// True only while a grenade is held, between Throw showing it and ThrowGrenade releasing it;
    /// Update then tracks the held grenade's velocity.
    /// </summary>
    bool calcVel;
    Image fireImg;
    AudioSource aSource;
    public AudioSource taSource;
    public AudioClip[] whoos;
    /// <summary>
    /// Tracks whether the footstep AudioSource is playing, so Play and Stop are called only on a
    /// change of state.
    /// </summary>
    bool moving;
    CharacterController cc;
    Vector3 moveVector = Vector3.zero;
    Vector3 aimVector = Vector3.zero;
    List<int> parseWeps;
    string weapsList;
    public Text grenNum, grennumSmall;
    public Slider sensSlider;
    public touchCntrl tc;
    public float playerSpeed;
    /// <summary>
    /// Once set by Died, Update only pushes the controller downward and CheckEnemiesDist ends.
    /// </summary>
    bool isDead;
    /// <summary>
    /// Set by HitPressed and cleared by HitLifted; CheckEnemiesDist reads it to choose between
    /// starting and lifting an attack.
    /// </summary>
    bool hitting;
    /// <summary>
    /// True while the latest gun raycast hit an enemy on layer 14; Fire keeps shooting only while
    /// this stays true.
    /// </summary>
    bool linechk;
    bool lineWait;
    public Transform aimTarget;
    /// <summary>
    /// The collider hit by the last successful gun raycast; Fire damages its root and stops once it
    /// is destroyed.
    /// </summary>
    GameObject curTarget;
    RootMotion.FinalIK.AimIK aimIK;
    public Transform ballTarget;
    public MuzzleControl muzzle, muzzleShotgun;

    /// <summary>
    /// Seconds between rifle shots: 0.15 s gives about 6.7 shots per second, so a full 30-round
    /// magazine empties in about 4.5 s of steady fire.
    /// </summary>
    float fireRifleTime = 0.15f;
    /// <summary>
    /// Minimum gap before Update may start a new shotgun burst. The loop inside Fire waits only 1 s
    /// between shots.
    /// </summary>
    float fireShotgunTime = 1.3f;

    public AudioClip shotRifle, shotShotgun;
    public GameObject gunblood;
    GameObject blood;
    /// <summary>
    /// Starts true because the default curWep, bat, is melee; gun Set methods clear it and melee
    /// Set methods restore it.
    /// </summary>
    bool isMelee = true;
    private float rifleDistance = 20;
    private float shotgunDistance = 10;
    /// <summary>
    /// Current gun raycast range; SetRifle and SetShotgun copy rifleDistance or shotgunDistance
    /// into it.
    /// </summary>
    private float gunDistance = 10;
    /// <summary>
    /// Time.time before which Update will not start a new Fire coroutine; each shot pushes it
    /// forward.
    /// </summary>
    float fireTime;
    /// <summary>
    /// True for the whole life of a Fire coroutine, so Update never runs two at once.
    /// </summary>
    bool shooting;
    RaycastHit hit;
    /// <summary>
    /// Kept so that DeSetRifle and DeSetShotgun can stop the aim ramp and the running Fire
    /// coroutine.
    /// </summary>
    IEnumerator enableAimIK, fireweapon;
    public GameObject ammo;
    TMPro.TextMeshProUGUI ammoTmpro;
    void Start()
    {
        // The static ammo counters are reset here each time a player starts, whatever they held
        // before.
        shotgunAmmo = 16;
        rifleAmmo = 30;
        ammoTmpro = ammo.GetComponent<TMPro.TextMeshProUGUI>();
        anim = GetComponent<Animator>();
        myTransform = transform;
        wepsLength = weps.Count;
        pFire = GetComponent<PlayerFire>();
        grenBtn = GameObject.Find("Grenade").GetComponent<Button>();
        grenTrans = gren.transform;
        gren.SetActive(false);
        // Hides every weapon model and then shows only the one for the default curWep.
        Deactivate();
        aSource = GetComponent<AudioSource>();
        cc = GetComponent<CharacterController>();
        grenadeAmmo = PlayerPrefs.GetInt("grenades");
        // With no grenades saved, the button is disabled and the count labels keep their scene
        // text.
        if (grenadeAmmo == 0)
        {
            grenBtn.interactable = false;
        }
        else
        {
            grenNum.text = PlayerPrefs.GetInt("grenades").ToString();
            grennumSmall.text = PlayerPrefs.GetInt("grenades").ToString();
        }
        SetWeapons();
        yaw = transform.eulerAngles.y;
        // Joystick.deltaVec is static, so input left over from before this player existed is
        // cleared to keep it from moving at spawn.
        Joystick.deltaVec.x = 0f;
        Joystick.deltaVec.y = 0f;
        if (PlayerPrefs.HasKey("sensitivity"))
        {
            sensSlider.value = PlayerPrefs.GetFloat("sensitivity");
        }
        StartCoroutine(CheckEnemiesDist());
        aimIK = GetComponent<RootMotion.FinalIK.AimIK>();
        aimIK.enabled = false;
    }

    void SetWeapons()
    {
        // Each character of the saved string is one weapon code, and the order of the characters
        // is the cycling order.
        weapsList = PlayerPrefs.GetString("weapons");



        for (int i = 0; i < weapsList.Length; i++)
        {
            // Subtracting 48, the ASCII code of '0', turns a digit character into its number. For
            // example, "173" adds bat, then axe, then shotgun; characters outside 1 to 8 add
            // nothing.
            switch (weapsList[i] - 48)
            {
                case 1:
                    weps.Add(Weapon.bat);
                    break;
                case 2:
                    weps.Add(Weapon.twoHammers);
                    break;
                case 3:
                    weps.Add(Weapon.axe);
                    break;
                case 4:
                    weps.Add(Weapon.fireExt);
                    break;
                case 5:
                    weps.Add(Weapon.tomas);
                    break;
                case 6:
                    weps.Add(Weapon.sword);
                    break;
                case 7:
                    // Static flag shared across instances; nothing in this class sets it back to
                    // false.
                    hasGun = true;
                    weps.Add(Weapon.shotgun);
                    break;
                case 8:
                    hasGun = true;
                    weps.Add(Weapon.rifle);
                    break;
            }
        }

        // Checks the string length rather than weps.Count, so weapons set in the Inspector don't
        // keep these buttons enabled.
        if (weapsList.Length == 1)
        {
            GameObject.Find("NextWep").GetComponent<Button>().interactable = false;
            GameObject.Find("preWep").GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Zeroes the shared joystick and animator input and stops footsteps before disabling this
    /// component, so the character stands still.
    /// </summary>
    public void LevelCompleted()
    {
        Joystick.deltaVec.y = 0;
        Joystick.deltaVec.x = 0;
        anim.SetFloat("Horizontal Input", 0);
        anim.SetFloat("Forward Input", 0);
        aSource.Stop();
        this.enabled = false;
    }
    void Update()
    {
        if (isDead)
        {
            // A dead player only sinks at 20 units per second; no input or combat runs.
            cc.Move(-transform.up * 20 * Time.deltaTime);
            return;
        }
        // Joystick values are doubled; the horizontal axis is negated before it is used for both
        // animation and movement.
        vertMov = Joystick.deltaVec.y * 2;
        horMov = -Joystick.deltaVec.x * 2;

        anim.SetFloat("Horizontal Input", Mathf.Lerp(anim.GetFloat("Horizontal Input"), horMov, moveSmooth * Time.deltaTime));
        anim.SetFloat("Forward Input", Mathf.Lerp(anim.GetFloat("Forward Input"), vertMov, moveSmooth * Time.deltaTime));

        // Normalising makes diagonal input as fast as straight input, then playerSpeed scales the
        // result.
        moveVector = (transform.forward * vertMov + transform.right * horMov - transform.up * 0.5f).normalized * playerSpeed;
        // The vertical part is replaced with a constant downward pull of 20 units per second so
        // the controller stays grounded.
        moveVector.y = -20;
        cc.Move(moveVector * Time.deltaTime);

        if (moving)
        {
            // When movement stops, the footsteps stop and the method returns, so grenade tracking
            // and gun aiming are skipped for that frame.
            if (cc.velocity.sqrMagnitude < 0.1f)
            {
                aSource.Stop();
                moving = false;
                return;
            }
        }
        if (!moving)
        {
            if (cc.velocity.sqrMagnitude > 0.1f)
            {
                aSource.Play();
                moving = true;
            }
        }
        if (calcVel)
        {
            newpos = grenTrans.position;
            media = newpos - oldpos;
            // Finite difference of the held grenade's position: moving 0.1 units in a 0.02 s frame
            // gives a speed of 5 units per second.
            velocity = media / Time.deltaTime;
            oldpos = newpos;
        }

        if (!isMelee)
        {
            aimVector = aimTarget.forward;


            // Rifle range is 20 units and shotgun range is 10; only hits on layer 14 count as
            // targets.
            if (Physics.Raycast(aimTarget.position, aimVector, out hit, gunDistance))
            {
                if (hit.collider.gameObject.layer == 14)
                {
                    curTarget = hit.collider.gameObject;
                    linechk = true;

                    // The shooting flag and the fireTime gate together stop a new burst from
                    // starting while one is running or still cooling down.
                    if (!shooting && Time.time > fireTime)
                    {
                        // Stored in fireweapon so the gun's DeSet method can stop it during a
                        // weapon switch.
                        fireweapon = Fire();
                        StartCoroutine(fireweapon);
                    }
                }
                else
                {
                    linechk = false;
                }
            }
            else
            {
                linechk = false;
            }
        }
    }

    public void AmmoReceived()
    {
        // Adds to both guns regardless of the weapon held, then refreshes the label only when a
        // gun is equipped.
        shotgunAmmo += 12;
        rifleAmmo += 30;
        ammoText.SetActive(true);
        aSource.PlayOneShot(collect);
        switch (curWep){
            case Weapon.rifle:
                ammoTmpro.text = "Ammo: " + rifleAmmo;
            break;
            case Weapon.shotgun:
                ammoTmpro.text = "Ammo: " + shotgunAmmo;
            break;
        }
    }
    IEnumerator CheckFiringLine()
    {
        while (true)
        {
            if (!isMelee)
            {
                if (Physics.Raycast(aimTarget.position, aimVector, out hit, 25))
                {
                    if (hit.collider.gameObject.layer == 14)
                    {
                        curTarget = hit.collider.gameObject;
                        linechk = true;

                        if (!lineWait && !shooting && Time.time > fireTime)
                        {
                            StartCoroutine(Fire());

                        }
                    }
                    else
                    {
                        linechk = false;
                    }
                }
                else
                {
                    linechk = false;
                }
            }

            yield return new WaitForSeconds(0.03f);
        }
    }

    /// <summary>
    /// Static, so every PlayerControl shares one count per gun.
    /// </summary>
    public static int shotgunAmmo = 16, rifleAmmo = 30;

    public GameObject ammoText;
    public AudioClip collect;


    IEnumerator WaitLine()
    {
        yield return new WaitForSeconds(0.08f);

        if (linechk)
        {
            StartCoroutine(Fire());
        }



        lineWait = false;
    }

    /// <summary>
    /// Fires a burst with the current gun for as long as Update keeps linechk true and the target
    /// object still exists. It returns at once for melee weapons.
    /// </summary>
    IEnumerator Fire()
    {

        switch (curWep)
        {
            case Weapon.rifle:

                shooting = true;
                // The 0.08 s delay before the first shot also lets Update refresh linechk and
                // curTarget before the loop checks them.
                yield return new WaitForSeconds(0.08f);



                while (linechk && curTarget)
                {
                    // With no ammo, a click plays and the coroutine waits 2 s with shooting still
                    // true, so Update cannot start another burst during that time.
                    if (rifleAmmo <= 0)
                    {
                        aSource.PlayOneShot(emptyClick);
                        yield return new WaitForSeconds(2);
                        shooting = false;
                        break;
                    }
                    fireTime = Time.time + fireRifleTime;

                    // Each rifle shot deals 4 damage to the BPHealthZpmbie on the hit object's
                    // root transform.
                    curTarget.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(4, curTarget.transform, 0.4f, aimVector,1);
                    muzzle.ShowMuzzle();
                    aSource.PlayOneShot(shotRifle);
                    ObjectPoolController.Instance.GiveGunBlood(curTarget.transform.position, Quaternion.identity, curTarget.transform, 0);
                    rifleAmmo--;
                    ammoTmpro.text = "Ammo: " + rifleAmmo;
                    yield return new WaitForSeconds(fireRifleTime);
                }
                shooting = false;
                break;
            case Weapon.shotgun:
                shooting = true;
                yield return new WaitForSeconds(0.08f);

                while (linechk && curTarget)
                {
                    if (shotgunAmmo <= 0)
                    {
                        aSource.PlayOneShot(emptyClick);
                        yield return new WaitForSeconds(2);
                        shooting = false;
                        break;
                    }
                    // fireTime is set 1.3 s ahead while the loop waits only 1 s, so staying on
                    // target continues the burst, but a new burst cannot start until 1.3 s after
                    // the last shot.
                    fireTime = Time.time + fireShotgunTime;
                    // Each shotgun shot deals 8 damage through the same BPHealthZpmbie call as the
                    // rifle.
                    curTarget.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(8, curTarget.transform, 0.55f, aimVector,1);

                    muzzleShotgun.ShowMuzzle();
                    aSource.PlayOneShot(shotShotgun);
                    ObjectPoolController.Instance.GiveGunBlood(curTarget.transform.position, Quaternion.identity, curTarget.transform, 0);
                    shotgunAmmo--;
                    ammoTmpro.text = "Ammo: " + shotgunAmmo;
                    yield return new WaitForSeconds(1f);
                }
                shooting = false;
                break;
        }
    }

    /// <summary>
    /// Called once from Start, while curWep still holds its default value.
    /// </summary>
    void Deactivate()
    {
        batWep.SetActive(false);
        hammerLWep.SetActive(false);
        hammerRWep.SetActive(false);
        fireExting.SetActive(false);
        axe.SetActive(false);
        tomaLeft.SetActive(false);
        tomaRight.SetActive(false);
        sword.SetActive(false);
        rifle.SetActive(false);
        shotgun.SetActive(false);
        switch (curWep)
        {
            case Weapon.bat:
                batWep.SetActive(true);
                break;
            case Weapon.twoHammers:
                hammerLWep.SetActive(true);
                hammerRWep.SetActive(true);
                break;
        }
    }

    void DeSetBat()
    {
        batWep.SetActive(false);
    }

    void SetBat()
    {
        batWep.SetActive(true);
        // The animator's weapType value is shared: bat and axe use 0, hammers and tomas use 1, the
        // extinguisher uses 2 and the sword uses 6.
        anim.SetInteger("weapType", 0);
        isMelee = true;

    }
    void DeSetHammers()
    {
        hammerLWep.SetActive(false);
        hammerRWep.SetActive(false);
    }
    void SetHammers()
    {

        hammerLWep.SetActive(true);
        hammerRWep.SetActive(true);
        anim.SetInteger("weapType", 1);
        isMelee = true;
    }
    void DeSetFireExt()
    {
        fireExting.SetActive(false);
    }
    void SetFireExt()
    {
        fireExting.SetActive(true);
        anim.SetInteger("weapType", 2);
        isMelee = true;
    }
    void DeSetAxe()
    {
        axe.SetActive(false);
    }
    void SetAxe()
    {
        axe.SetActive(true);
        anim.SetInteger("weapType", 0);
        isMelee = true;
    }
    void DeSetTomas()
    {
        tomaRight.SetActive(false);
        tomaLeft.SetActive(false);
    }
    void SetTomas()
    {
        tomaRight.SetActive(true);
        tomaLeft.SetActive(true);
        anim.SetInteger("weapType", 1);
        isMelee = true;
    }
    void DeSetSword()
    {
        sword.SetActive(false);
    }
    void SetSword()
    {
        sword.SetActive(true);
        anim.SetInteger("weapType", 6);
        isMelee = true;
    }

    void DeSetRifle()
    {
        rifle.SetActive(false);
        anim.SetBool("rifle", false);
        // Stops the IK weight ramp before disabling AimIK, so the coroutine can't re-enable it
        // after the gun is put away.
        StopCoroutine(enableAimIK);
        aimIK.enabled = false;
        ammo.SetActive(false);
        // A burst still in progress is stopped, and shooting is cleared by hand because the
        // coroutine's own reset will not run.
        if (shooting)
        {
            StopCoroutine(fireweapon);
            shooting = false;
        }


    }
    void SetRifle()
    {
        rifle.SetActive(true);
        anim.SetBool("rifle", true);

        isMelee = false;
        // Each gun equip starts a fresh ramp and keeps a handle to it, so DeSetRifle can stop it.
        enableAimIK = SetAimIK();
        StartCoroutine(enableAimIK);
        gunDistance = rifleDistance;
        ammo.SetActive(true);
        ammoTmpro.text = "Ammo: "+rifleAmmo;
    }

    void DeSetShotgun()
    {
        shotgun.SetActive(false);
        anim.SetBool("shotgun", false);
        StopCoroutine(enableAimIK);
        aimIK.enabled = false;
        ammo.SetActive(false);
        if (shooting)
        {
            StopCoroutine(fireweapon);
            shooting = false;
        }
    }
    void SetShotgun()
    {
        shotgun.SetActive(true);
        anim.SetBool("shotgun", true);

        isMelee = false;
        enableAimIK = SetAimIK();
        StartCoroutine(enableAimIK);
        gunDistance = shotgunDistance;

        ammo.SetActive(true);
        ammoTmpro.text = "Ammo: " + shotgunAmmo;

    }

    /// <summary>
    /// Turns on AimIK at zero weight, waits 0.7 s and then raises the weight by 0.02 per step. That
    /// is 50 steps, about 0.5 s at minimum; at 60 fps each wait lasts about one frame, so the ramp
    /// takes about 0.83 s.
    /// </summary>
    IEnumerator SetAimIK()
    {
        aimIK.enabled = true;
        aimIK.solver.IKPositionWeight = 0;
        yield return new WaitForSeconds(0.7f);

        while (aimIK.solver.IKPositionWeight < 1)
        {
            aimIK.solver.IKPositionWeight += 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
    }
    /// <summary>
    /// The prev flag picks the direction; with one weapon or none, nothing happens.
    /// </summary>
    public void SwitchGuns(bool prev)
    {
        if (prev)
        {
            if (weps.Count > 1)
            {
                StartCoroutine(PrevWep());
            }
        }
        else
        {
            if (weps.Count > 1)
            {
                StartCoroutine(NewWep());
            }
        }
    }

    IEnumerator PrevWep()
    {
        // Any melee attack in progress is lifted before the weapon model changes.
        HitLifted();
        switch (curWep)
        {
            case Weapon.bat:
                DeSetBat();
                break;
            case Weapon.twoHammers:
                DeSetHammers();
                break;
            case Weapon.fireExt:
                DeSetFireExt();
                break;
            case Weapon.axe:
                DeSetAxe();
                break;
            case Weapon.tomas:
                DeSetTomas();
                break;
            case Weapon.sword:
                DeSetSword();
                break;
            case Weapon.rifle:
                DeSetRifle();
                break;
            case Weapon.shotgun:
                DeSetShotgun();
                break;
        }
        // The index wraps backward: with three weapons, going back from index 0 selects index 2.
        if (wepsIdx == 0)
        {
            wepsIdx = weps.Count- 1;

        }
        else
        {
            wepsIdx--;
        }
        curWep = weps[wepsIdx];
        // PlayerFire receives the same weapon so both components stay in step.
        pFire.curWeapon = curWep;

        switch (curWep)
        {
            case Weapon.bat:
                // newwep2 is used for the paired one-handed weapons, hammers and tomas; every
                // other weapon triggers newwep1.
                anim.SetTrigger("newwep1");
                SetBat();
                break;
            case Weapon.twoHammers:
                anim.SetTrigger("newwep2");
                SetHammers();
                break;
            case Weapon.fireExt:
                anim.SetTrigger("newwep1");
                SetFireExt();
                break;
            case Weapon.axe:
                anim.SetTrigger("newwep1");
                SetAxe();
                break;
            case Weapon.tomas:
                anim.SetTrigger("newwep2");
                SetTomas();
                break;
            case Weapon.sword:
                anim.SetTrigger("newwep1");
                SetSword();
                break;
            case Weapon.rifle:
                anim.SetTrigger("newwep1");
                SetRifle();
                break;
            case Weapon.shotgun:
                anim.SetTrigger("newwep1");
                SetShotgun();
                break;
        }
        // Picks an attack animation that suits the new weapon, so an index left over from the old
        // weapon is not reused.
        ChangeHitType2();
        yield return new WaitForSeconds(0.5f);
    }
    IEnumerator NewWep()
    {
        HitLifted();
        switch (curWep)
        {
            case Weapon.bat:
                DeSetBat();
                break;
            case Weapon.twoHammers:
                DeSetHammers();
                break;
            case Weapon.fireExt:
                DeSetFireExt();
                break;
            case Weapon.axe:
                DeSetAxe();
                break;
            case Weapon.tomas:
                DeSetTomas();
                break;
            case Weapon.sword:
                DeSetSword();
                break;
            case Weapon.rifle:
                DeSetRifle();
                break;
            case Weapon.shotgun:
                DeSetShotgun();
                break;
        }
        // The index wraps forward: with three weapons, going on from index 2 selects index 0.
        if (wepsIdx == weps.Count - 1)
        {
            wepsIdx = 0;

        }
        else
        {
            wepsIdx++;
        }
        curWep = weps[wepsIdx];
        pFire.curWeapon = curWep;
        switch (curWep)
        {
            case Weapon.bat:
                anim.SetTrigger("newwep1");
                SetBat();
                break;
            case Weapon.twoHammers:
                anim.SetTrigger("newwep2");
                SetHammers();
                break;
            case Weapon.fireExt:
                anim.SetTrigger("newwep1");
                SetFireExt();
                break;
            case Weapon.axe:
                anim.SetTrigger("newwep1");
                SetAxe();
                break;
            case Weapon.tomas:
                anim.SetTrigger("newwep2");
                SetTomas();
                break;
            case Weapon.sword:
                anim.SetTrigger("newwep1");
                SetSword();
                break;
            case Weapon.rifle:
                anim.SetTrigger("newwep1");
                SetRifle();
                break;
            case Weapon.shotgun:
                anim.SetTrigger("newwep1");
                SetShotgun();
                break;
        }
        ChangeHitType2();
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Copies the slider value to the touch controller; SaveSens persists it, and Start loads the
    /// saved value back into the slider.
    /// </summary>
    public void ChangeSens()
    {
        tc.rotateSpeed = sensSlider.value;
    }
    public void SaveSens()
    {
        PlayerPrefs.SetFloat("sensitivity", tc.rotateSpeed);
    }
    public void Died()
    {
        // Stops every coroutine on this component, including the enemy distance poll, any gun
        // burst and the aim ramp.
        StopAllCoroutines();
        anim.SetBool("hitPressed", false);
        isDead = true;
    }
    public void ThrowGrenade()
    {
        // The launch velocity comes from the camera's axes: 8 units forward, 2 to the right and 5
        // up. It does not use the tracked velocity.
        ObjectPoolController.Instance.GiveGrenade(gren.transform.position, gren.transform.rotation).velocity = Camera.main.transform.forward.normalized * 8 + Camera.main.transform.right * 2 + Camera.main.transform.up * 5;
        calcVel = false;
        gren.SetActive(false);
        grenadeAmmo--;
        // The new count is saved at once, so used grenades stay used in later sessions.
        PlayerPrefs.SetInt("grenades", grenadeAmmo);
        grenNum.text = grenadeAmmo + "";
        grennumSmall.text = grenadeAmmo + "";
        if (grenadeAmmo == 0)
        {
            grenBtn.interactable = false;
        }
        // With a gun held, CalcVelo zeroed the aim weight, so the ramp starts again here.
        if (!isMelee)
        {
            enableAimIK = SetAimIK();
            StartCoroutine(enableAimIK);
        }
    }
    /// <summary>
    /// Starts the throw animation and shows the held grenade 0.1 s later; the throw itself happens
    /// in ThrowGrenade.
    /// </summary>
    public void CalcVelo()
    {
        anim.SetTrigger("grenade");

        StartCoroutine(Throw());
        if (!isMelee)
        {
            aimIK.solver.IKPositionWeight = 0;
        }
    }
    IEnumerator Throw()
    {
        yield return new WaitForSeconds(0.1f);
        gren.SetActive(true);
        calcVel = true;
    }
    /// <summary>
    /// Every 0.2 s while alive and holding a melee weapon, starts attacking when any enemy is
    /// within 3.6 units; if already attacking, it lifts the attack once none is that near.
    /// </summary>
    IEnumerator CheckEnemiesDist()
    {
        while (!isDead)
        {
            // The wait comes first, so the first check runs 0.2 s after Start.
            yield return new WaitForSeconds(0.2f);
            if (isMelee)
            {
                if (hitting)
                {
                    bool enemyNear = false;
                    // Stops at the first enemy closer than 3.6 units; finding none lifts the
                    // attack.
                    for (int i = 0; i < LEVELCNTRL.enmiesTrans.Count; i++)
                    {
                        if (Vector3.Distance(LEVELCNTRL.enmiesTrans[i].position, transform.position) < 3.6f)
                        {
                            enemyNear = true;
                            break;
                        }
                    }
                    if (!enemyNear)
                        HitLifted();

                }
                else
                {
                    for (int i = 0; i < LEVELCNTRL.enmiesTrans.Count; i++)
                    {
                        if (Vector3.Distance(LEVELCNTRL.enmiesTrans[i].position, transform.position) < 3.6f)
                        {
                            HitPressed();
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets the animator's hitPressed flag and marks the player as attacking.
    /// </summary>
    public void HitPressed()
    {
        anim.SetBool("hitPressed", true);
        if (fireImg)
        {
            fireImg.raycastTarget = false;
        }
        hitting = true;
    }
    public void HitLifted()
    {

        if (fireImg)
        {

            fireImg.raycastTarget = true;
        }
        anim.SetBool("hitPressed", false);
        // Clearing allowHit ends any open damage window together with the attack.
        allowHit = false;
        hitting = false;
    }

    IEnumerator ChangeHitTypeK()
    {
        while (true)
        {
            switch (curWep)
            {
                case Weapon.bat:
                    do
                    {
                        hitType = Random.Range(0, 4);
                    }
                    while (hitType == prevHitType);

                    break;
                case Weapon.twoHammers:
                    do
                    {
                        hitType = Random.Range(0, 2);
                    }
                    while (hitType == prevHitType);

                    break;
                case Weapon.fireExt:
                    hitType = Random.Range(0, 2);
                    break;
                case Weapon.axe:
                    do
                    {
                        hitType = Random.Range(0, 4);
                    }
                    while (hitType == prevHitType);
                    break;
                case Weapon.tomas:
                    do
                    {
                        hitType = Random.Range(0, 2);
                    }
                    while (hitType == prevHitType);

                    break;
                case Weapon.sword:
                    do
                    {
                        hitType = Random.Range(0, 3);
                    }
                    while (hitType == prevHitType);
                    break;
            }



            prevHitType = hitType;

            anim.SetInteger("hitType", hitType);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Picks the next attack animation index for the current weapon. Random.Range excludes its
    /// upper bound, so bat and axe get 0 to 3, the sword 0 to 2 and the extinguisher 0 or 1.
    /// Hammers and tomas swap between 0 and 1, and guns keep the current value.
    /// </summary>
    void ChangeHitType2()
    {
        switch (curWep)
        {
            case Weapon.bat:
                hitType = Random.Range(0, 4);
                break;
            case Weapon.twoHammers:
                if (hitType == 0)
                {
                    hitType = 1;
                }
                else
                {
                    hitType = 0;
                }

                break;
            case Weapon.fireExt:
                hitType = Random.Range(0, 2);
                break;
            case Weapon.axe:
                hitType = Random.Range(0, 4);
                break;
            case Weapon.tomas:
                if (hitType == 0)
                {
                    hitType = 1;
                }
                else
                {
                    hitType = 0;
                }

                break;
            case Weapon.sword:
                hitType = Random.Range(0, 3);
                break;
        }
        anim.SetInteger("hitType", hitType);
    }
    /// <summary>
    /// A value of 1 plays a random whoosh and opens the hit window; any other value picks the next
    /// attack animation and closes the window.
    /// </summary>
    public void SetAllowHit(int allow)
    {
        if (allow == 1)
        {

            taSource.PlayOneShot(whoos[Random.Range(0, whoos.Length)]);
            allowHit = true;
        }
        else
        {
            ChangeHitType2();
            allowHit = false;
        }
    }
    public AudioClip emptyClick;

    public static bool hasGun;
}
