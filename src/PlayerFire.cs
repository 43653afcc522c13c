/*
 * Fires the player's current weapon as a coroutine: StartFire begins Fire and StopFire stops it,
 * with fireCR holding the one most recently started. Fire reads curWeapon once, then loops firing
 * the shotgun or AK47 as raycasts from aimTarget, waiting while the clip is empty and starting
 * Reload or ReloadAK47 when a shot empties the clip while reserve ammo remains. The reload
 * coroutines move rounds from the reserve (the TotAmmo fields) into the clip after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFire : MonoBehaviour
{

    public ParticleSystem muzzleFireShotgun;
    public ParticleSystem muzzleFireAK47;

    public AudioClip shotgunShot;
    public AudioClip ak47Shot;
    public AudioClip reload;
    public AudioClip reloadShotgun;

    public float shotgunDistance = 20;
    public GameObject _sparks;
    public GameObject _blood;
    public GameObject _bloodSplat;

    float shotgunMultiplier;
    float nextFire;

    float fireRateShotGun = 0.8f;
    float fireRateBatong = 1f;
    float fireRateAK47 = 0.13f;

    int shotgunAmmo = 8;
    int shotgunClipSize = 8;
    [HideInInspector]
    public int shotgunTotAmmo = 8;
    int ak47Ammo = 50;
    int ak47ClipSize = 50;
    [HideInInspector]
    public int ak47TotAmmo = 50;

    [HideInInspector]
    public PlayerControl.Weapon curWeapon;

    Vector3 dir;

    /// <summary>
    /// Five pellet directions; Fire recomputes each direction from aimTarget on every shot and uses
    /// this array only for its length, so aim changes after Start are followed.
    /// </summary>
    Vector3[] shotGunBlast;

    public Transform aimTarget;

    IEnumerator fireCR;

    AudioSource _playerASource;
    void Start()
    {
        shotGunBlast = new Vector3[]{
            aimTarget.forward,
            aimTarget.forward * 25f  - aimTarget.up,
            aimTarget.forward * 25f + aimTarget.up,
            aimTarget.forward * 25f + aimTarget.right,
            aimTarget.forward * 25f - aimTarget.right,
        };
        _playerASource = (AudioSource)GetComponent(typeof(AudioSource));
    }

    void Update()
    {


    }

    public void StartFire()
    {
        fireCR = Fire();
        StartCoroutine(fireCR);
    }
    public void StopFire()
    {
        StopCoroutine(fireCR);
    }
    IEnumerator Fire()
    {
        // curWeapon is read once, so a weapon change takes effect on the next StartFire; any other
        // weapon just waits 0.1 s and ends.
        switch (curWeapon)
        {
            case PlayerControl.Weapon.shotgun:
                while (true)
                {
                    // Waits frame by frame until a reload refills the clip.
                    while (shotgunAmmo <= 0)
                        yield return 0;
                    shotgunAmmo--;
                    // If no ammo, but there exist extra, start reload
                    if (shotgunAmmo == 0 && shotgunTotAmmo > 0)
                        StartCoroutine("Reload");

                    _playerASource.PlayOneShot(shotgunShot);
                    muzzleFireShotgun.Emit(1);

                    for (int i = 0; i < shotGunBlast.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                dir = aimTarget.forward;
                                break;
                            case 1:
                                // Forward times 25 plus a unit axis tilts each outer pellet by
                                // about atan(1/25), roughly 2.3 degrees, from the centre ray.
                                dir = aimTarget.forward * 25f - aimTarget.up;
                                break;
                            case 2:
                                dir = aimTarget.forward * 25f + aimTarget.up;
                                break;
                            case 3:
                                dir = aimTarget.forward * 25f + aimTarget.right;
                                break;
                            case 4:
                                dir = aimTarget.forward * 25f - aimTarget.right;
                                break;
                        }
                        RaycastHit hit;

                        if (Physics.Raycast(aimTarget.position, dir, out hit, Mathf.Infinity))
                        {

                            if (hit.collider.gameObject.layer == 14)
                            {
                                // Damage grows with closeness: with shotgunDistance 20, a hit at
                                // 10 gives 2, at 4 gives 5 clamped to 4, and at 40 gives 0.5.
                                shotgunMultiplier = Mathf.Clamp(shotgunDistance / hit.distance, 0, 4);
                                ObjectPoolController.Instance.GiveGunBlood(hit.point, transform.rotation * Quaternion.Euler(180, 0, 0), hit.transform, 0);

                                hit.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(shotgunMultiplier, hit.transform, 1f, aimTarget.forward, 1);

                                // After a zombie hit, the remaining pellets of this shot are cast
                                // on the next frame.
                                yield return 0;
                            }
                            else if (hit.collider.gameObject.layer == 17) // grenade
                            {
                                hit.transform.GetComponent<GrenadeExp>().Explode();
                            }
                            else if (hit.collider.gameObject.layer != 18) // Do not draw bullet lines for ignoring (powers)
                            {
                                ObjectPoolController.Instance.GiveGroundShot(hit.point, Quaternion.identity);
                            }
                        }
                    }
                    yield return new WaitForSeconds(fireRateShotGun);
                }
            case PlayerControl.Weapon.ak47:
                // Delay before the first AK47 round, then one round every 0.13 s.
                yield return new WaitForSeconds(0.15f);
                while (true)
                {
                    while (ak47Ammo <= 0)
                        yield return 0;
                    ak47Ammo--;
                    if (ak47Ammo == 0 && ak47TotAmmo > 0)
                        StartCoroutine("ReloadAK47");
                    _playerASource.PlayOneShot(ak47Shot);
                    muzzleFireAK47.Emit(1);
                    dir = aimTarget.forward;
                    ObjectPoolController.Instance.GiveBulletLineFriend(aimTarget.position, Quaternion.LookRotation(dir));
                    RaycastHit hit;
                    if (Physics.Raycast(aimTarget.position, dir, out hit, Mathf.Infinity))
                    {
                        if (hit.collider.gameObject.layer == 14)
                        {
                            ObjectPoolController.Instance.GiveGunBlood(hit.point, transform.rotation * Quaternion.Euler(180, 0, 0), hit.transform, 0);
                            hit.transform.root.GetComponent<BPHealthZpmbie>().DecreaseHealth(1.5f, hit.transform, 0.3f, aimTarget.forward, 1);
                        }
                        else
                        {
                            ObjectPoolController.Instance.GiveGroundShot(hit.point, Quaternion.identity);
                        }
                    }
                    yield return new WaitForSeconds(fireRateAK47);
                }
            default:
                yield return new WaitForSeconds(0.1f);
                break;
        }
    }

    IEnumerator Reload()
    {
        _playerASource.PlayOneShot(reloadShotgun);
        yield return new WaitForSeconds(fireRateShotGun * 2);
        // Takes only what the clip lacks and the reserve holds: clip 0 and reserve 5 gives refill
        // 5, leaving clip 5 and reserve 0. The wait before it is twice the shotgun fire interval,
        // 1.6 s.
        int refill = Mathf.Min(shotgunClipSize - shotgunAmmo, shotgunTotAmmo);
        shotgunAmmo += refill;
        shotgunTotAmmo -= refill;
    }

    IEnumerator ReloadAK47()
    {
        _playerASource.PlayOneShot(reload);
        yield return new WaitForSeconds(2);
        // Same refill rule after a fixed 2 s wait: clip 0 and reserve 30 moves all 30 rounds,
        // since the clip takes up to 50.
        int refill = Mathf.Min(ak47ClipSize - ak47Ammo, ak47TotAmmo);
        ak47Ammo += refill;
        ak47TotAmmo -= refill;
    }

}
