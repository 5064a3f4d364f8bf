/*
 * Drives the player's shooting, covering both instant raycast hits and a slow-motion bullet chase
 * for the final bottle. Shoot checks the recoil timer, the reload timer and the magazine count,
 * then either raycasts from the screen centre or launches a physical bullet, and on the last
 * magazine round it may start an auto reload. A far hit on the final bottle starts
 * afterParticalPlay, which sets isShoot and isSlowMotionCameraFollow. Update then runs
 * CameraFollow once and steps SlowMotionShooting every frame until the bullet reaches the hit
 * point. At that point time scale is restored and bulletFollowStop hands the view back to the
 * player camera.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShootingMechanism : MonoBehaviour
{
    public Camera PlayerCamera;
    public Camera slowMotionCamera;
    public LevelManager manager;
    public AudioManager audioManager;
    [Header("Slow Motion Effect")]
    public float slowMotionTime;
    /// <summary>
    /// Speed multiplier for the slow-motion bullet's per-frame MoveTowards step.
    /// </summary>
    public float bulletMovementTime;
    [Tooltip("Minimum time where slow Motion effect is not required"), Range(2, 100)]
    public float minimumSlowMotionDistance;
    public GameObject canvasUI;
    public Transform bulletSpownPoint;
    [Header("Shooting Type")]
    public bool isAutoReload;
    [Header("Shoot Through Bullet")]
    public int displacementBullet = 1;
    /// <summary>
    /// Fixed offset added to the world X component of a physical bullet's velocity.
    /// </summary>
    public float bulletHitAccuracyConstant = 1.6f;
    /// <summary>
    /// When false, every bottle except the last is fired as a physical bullet.
    /// </summary>
    public bool isRayCastShoot = true;
    [HideInInspector]
    public Gun gun;
    GameObject bullet;
    Vector3 target;
    GameObject targetBottle;
    /// <summary>
    /// Initial bullet-to-target vector, and its magnitude is the denominator for the slow-motion
    /// progress maths.
    /// </summary>
    Vector3 distanceBulletToTarget;
    /// <summary>
    /// Remaining bullet distance as a percentage of the initial distance, where 100 is the start
    /// and 0 is arrival.
    /// </summary>
    float distanceBulletToTargetInPer;
    Vector3 offsetBulletCamera;
    /// <summary>
    /// Baseline smoothFollow from the follow script, cached because SlowMotionShooting overwrites
    /// that field every frame.
    /// </summary>
    float smootFollow;
    private float currentRecoilTime;
    [HideInInspector]
    public int currentMagazineSize;
    private float currentRelodingTime;
    /// <summary>
    /// Set false when the final bottle is fired in non-raycast mode, which suppresses auto reload
    /// for that shot.
    /// </summary>
    bool isBulletReload;
    bool isShoot;
    bool isShootStart;
    bool isSlowMotionCameraFollow;
    [HideInInspector]
    public float bulletMoveSinWaveVale;

    void Start()
    {
        gun = GameObject.FindWithTag("Gun").GetComponent<Gun>();
        // Captures where this transform sits relative to the slow-motion camera rig so
        // CameraFollow can later rebuild that relation.
        offsetBulletCamera = transform.position - slowMotionCamera.transform.parent.parent.position;
        currentMagazineSize = gun.GetCapacityOfGun();
        smootFollow = slowMotionCamera.transform.parent.gameObject.GetComponent<BulletFollowScript>().smoothFollow;
        isBulletReload = true;
        if (PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX) == 4)
        {
        }
        manager.crosHairAnimator.GetComponent<UnityEngine.UI.Image>().sprite = gun.crossHair;
    }
    void Update()
    {
        // Ray through the viewport centre, matching the crosshair.
        Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        // The crosshair focus state only updates while aiming, and it turns on only for colliders
        // tagged Bottle.
        if (gun.isGunAiming)
        {
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.tag == "Bottle")
                {
                    manager.crosHairAnimator.SetBool("isFouseCrossHair", true);
                }
                else
                {
                    manager.crosHairAnimator.SetBool("isFouseCrossHair", false);
                }
            }
            else
            {
                manager.crosHairAnimator.SetBool("isFouseCrossHair", false);
            }
        }
        if (isShoot)
        {
            SlowMotionShooting(target);
        }

        // CameraFollow runs for a single frame and then the flag is cleared. The recoil and reload
        // timers don't tick on that frame.
        if (isSlowMotionCameraFollow)
        {
            CameraFollow();
            isSlowMotionCameraFollow = false;
        }
        else
        {
            if (currentRecoilTime >= 0)
            {
                // Timers count down with the scaled deltaTime, so they run slower while slow
                // motion is active.
                currentRecoilTime -= Time.deltaTime;
            }

            if (currentRelodingTime >= 0)
            {
                currentRelodingTime -= Time.deltaTime;
            }
        }
    }
    public void Shoot()
    {
        // No new shot can start while a slow-motion sequence is being set up or is in flight.
        if (isSlowMotionCameraFollow || isShoot)
        {
            return;
        }
        Debug.Log("<--shhoot");

        if (currentMagazineSize <= 0)
        {
            GameObject.FindObjectOfType<ReloadGunUI>().ReloadFocus();
        }
        // All three conditions must hold together: recoil time elapsed, rounds left in the
        // magazine, and no reload in progress.
        if (currentRecoilTime <= 0 && currentMagazineSize > 0 && currentRelodingTime<=0)
        {
            audioManager.playAudioOneShot(gun.shootAudioClip);
            audioManager.playAudioOneShotwithTIme(gun.shellAudioClip,0.3f);
            Instantiate(gun.bulletShell, gun.bulletShell.transform.position, gun.bulletShell.transform.rotation).SetActive(true);
            Debug.Log(manager.shotBottles+"<--shhoot");
            manager.crosHairAnimator.Play("Shoot");
            if (isRayCastShoot)
            {
                RayCastShoot();
            }
            else
            {
                // In physical-bullet mode the final bottle still uses a raycast so it can trigger
                // slow motion. Clearing isBulletReload stops the auto reload below.
                if (manager.NoOfBottle == manager.shotBottles + 1)
                {
                    isBulletReload = false;
                    RayCastShoot();
                }
                else
                {
                    BulletThroughShoot();
                }
            }
            manager.leftBullets--;

            // Both shoot paths have already decremented the magazine, so this fires right after
            // the last round is spent.
            if (currentMagazineSize == 0 && isBulletReload && isAutoReload)
            {
             
                currentRelodingTime = gun.GetRelodingTime();
                StartCoroutine(reloadDone(currentRelodingTime));
                Debug.Log("Relode STart");
                audioManager.playAudioOneShot(gun.relodeAudioClip);
            }
        }
    }
    public void ReloadGun()
    {
        // Reloading a full magazine does nothing. Otherwise the reload timer blocks shooting until
        // reloadDone refills the magazine.
        if (currentMagazineSize != gun.GetCapacityOfGun())
        {
            currentRelodingTime = gun.GetRelodingTime();
            StartCoroutine(reloadDone(currentRelodingTime));
            Debug.Log("Relode STart");
            audioManager.playAudioOneShot(gun.relodeAudioClip);
            gun.reLoadAnimation();
        }
    }
    IEnumerator reloadDone(float reloadTime)
    {
        yield return new WaitForSeconds(reloadTime);
        // Refills to full capacity when leftBullets is at least the capacity, and otherwise loads
        // only what is left. For capacity 6: leftBullets 10 gives 6, and leftBullets 4 gives 4.
        if (manager.leftBullets / gun.GetCapacityOfGun() >= 1)
        {
            currentMagazineSize = gun.GetCapacityOfGun();
        }
        else
        {
            currentMagazineSize = manager.leftBullets;
        }

    }
    private void RayCastShoot()
    {
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1) == 1)
            Vibration.Vibrate(60);
        // Starts the cooldown that Shoot checks before the next shot.
        currentRecoilTime = gun.RecoilTime;
        currentMagazineSize--;
        gun.GunMazeParticle.Play(true);


        Ray ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
       
            Debug.Log("===>hit " + hit.collider.gameObject.name);
            if (hit.collider.tag == "Bottle")
            {
                // Only the shot that finishes the level's bottles can go slow motion, and only
                // when the hit point is beyond minimumSlowMotionDistance.
                if (manager.NoOfBottle == manager.shotBottles + 1)
                {
                    if (((hit.point - PlayerCamera.transform.position).magnitude > minimumSlowMotionDistance))
                    {
                        // The bottle is not destroyed here. SlowMotionShooting explodes it and
                        // counts it when the bullet arrives.
                        StartCoroutine(afterParticalPlay(0.02f, hit));
                    }
                    else
                    {
                        hit.collider.transform.parent.GetComponent<ExplosionBottle>().Explosion(PlayerCamera.transform.position);
                        Destroy(hit.collider.transform.parent.gameObject, 1f);
                        StartCoroutine(ReCoilCemraShake(gun.RecoilTime / 2, gun.RecoilMovement, gun.GetAccuracy()));
                        manager.bottleShoot();
                    }

                }
                else
                {

                    hit.collider.transform.parent.GetComponent<ExplosionBottle>().Explosion(PlayerCamera.transform.position);

                    Destroy(hit.collider.transform.parent.gameObject, 1f);
                    StartCoroutine(ReCoilCemraShake(gun.RecoilTime / 2, gun.RecoilMovement, gun.GetAccuracy()));
                    manager.bottleShoot();
                       gun.shootAnimationStart();
                }
                // Bottle hits return early, so the hit particle and the shared recoil at the end
                // don't run again; each branch starts its own recoil.
                return;
            }
            else if (hit.collider.tag == "BonusBottle")
            {
                // Bonus bottles explode but never call manager.bottleShoot, so they don't count
                // toward NoOfBottle.
                Debug.Log("Hit Bounse Bottle");
                hit.collider.transform.parent.GetComponent<ExplosionBottle>().Explosion(PlayerCamera.transform.position);
                Destroy(hit.collider.transform.parent.gameObject, 1f);
                StartCoroutine(ReCoilCemraShake(gun.RecoilTime / 2, gun.RecoilMovement, gun.GetAccuracy()));
                gun.shootAnimationStart();
                return;
            }
            else if (hit.collider.tag == "Chain")
            {
                try
                {
                    // A near-zero break force makes the hinge joint break, and the small upward
                    // push gets the piece moving. A missing HingeJoint or Rigidbody exception is
                    // swallowed.
                    hit.collider.gameObject.GetComponent<HingeJoint>().breakForce = 0.001f;
                    hit.collider.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up);
                }
                catch (Exception)
                {


                }

            }
            else if (hit.collider.tag == "Ice")
            {
                Debug.Log("Hit the ice");
                hit.collider.gameObject.GetComponent<Ice>().hit();
                

            }
            else if (hit.collider.tag == "GasCylinder")
            {
                Debug.Log("Hit the GasCylinder");
                hit.collider.gameObject.GetComponent<GasCylinder>().Explosion();
                

            }
            else if (hit.collider.tag == "People")
            {
                Debug.Log("Hit the People");
                // Looks up a boy animation script in the parents first and falls back to a girl
                // one. The found object is stored on its LevelManager as peopleForRevive.
                Boys_Animation_play[] boys = hit.collider.gameObject.GetComponentsInParent<Boys_Animation_play>();
                if (boys.Length != 0)
                {
                    boys[0].EnableRagdoll();
                    boys[0].GetComponentInParent<LevelManager>().peopleForRevive = boys[0].gameObject;
                    audioManager.playAudioOneShot(boys[0].killSound);
                }
                else
                {
                    Girl_Animation_play[] girl = hit.collider.gameObject.GetComponentsInParent<Girl_Animation_play>();
                    girl[0].EnableRagdoll();
                    girl[0].GetComponentInParent<LevelManager>().peopleForRevive = girl[0].gameObject;
                    audioManager.playAudioOneShot(girl[0].killSound);
                }
                // Impulse of 100 along the shot ray throws the ragdoll away from the camera.
                hit.collider.GetComponent<Rigidbody>().AddForce(100 * ray.direction, ForceMode.Impulse);


                StartCoroutine(manager.HumanKilled(1f));


            }
            // Chain, ice, gas cylinder, people and untagged hits all reach here and get the impact
            // particle. A miss skips it but still gets the animation and recoil below.
            Instantiate(gun.bulletHitParicleObject, hit.point, gun.bulletHitParicleObject.transform.rotation);
        }
        gun.shootAnimationStart();
        StartCoroutine(ReCoilCemraShake(gun.RecoilTime / 2, gun.RecoilMovement, gun.GetAccuracy()));
    }

    private void BulletThroughShoot()
    {
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_VIBRATION_ON, 1) == 1)
            Vibration.Vibrate(60);
        currentRecoilTime = gun.RecoilTime;
        currentMagazineSize--;
        gun.GunMazeParticle.Play(true);
        StartCoroutine(ReCoilCemraShake(gun.RecoilTime / 2, gun.RecoilMovement, gun.GetAccuracy()));

        GameObject bulletObject = Instantiate(gun.bulletPrefab, null);
        // The spawn point is reset to the gun's first child on every physical shot.
        bulletSpownPoint = gun.transform.GetChild(0);
        bulletObject.SetActive(true);
        Debug.Log("new bulet create" + bulletObject.name);
        bulletObject.transform.GetComponentInChildren<TrailRenderer>().Clear();
        bulletObject.transform.position = bulletSpownPoint.position;
        Rigidbody rb = bulletObject.GetComponent<Rigidbody>();
        Vector2 rand = UnityEngine.Random.insideUnitCircle * displacementBullet;

        // Fixed speed of 50 along the camera forward. The scatter and accuracy offset are added on
        // world X/Y rather than camera-relative axes.
        rb.velocity = PlayerCamera.transform.forward * 50 + new Vector3(rand.x + bulletHitAccuracyConstant, rand.y, 0);
    }
    IEnumerator ReCoilCemraShake(float time, float RecoilMovement, int Accuracy)
    {
        yield return new WaitForSeconds(time);
        // The kick is applied after half the delay and the recovery after the full delay. Pitch
        // and yaw rise by RecoilMovement and then fall by RecoilMovement*Accuracy/100. For
        // movement 2 and accuracy 80 that is +2 then -1.6, leaving a 0.4 degree drift per shot.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x + RecoilMovement, transform.eulerAngles.y + RecoilMovement, transform.eulerAngles.z);
        yield return new WaitForSeconds(time);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x - RecoilMovement * Accuracy / 100, transform.eulerAngles.y - RecoilMovement * Accuracy / 100, transform.eulerAngles.z);
    }

    //slow motion effect functions
    IEnumerator afterParticalPlay(float time, RaycastHit hitRay)
    {
        // Hides the UI and waits 0.02 s before entering slow motion.
        canvasUI.SetActive(false);
        yield return new WaitForSeconds(time);
        manager.isTimeOver = true;
        Debug.Log("camera to target distance" + (hitRay.point - PlayerCamera.transform.position).magnitude);
        

        isShoot = true;
        isSlowMotionCameraFollow = true;
        isShootStart = true;
        
        // The bullet is reparented to this object's parent, so it doesn't move with the gun while
        // it flies.
        bullet = Instantiate(gun.bulletPrefab, gun.bulletSpawn);
        
        bullet.transform.parent = transform.parent;
        bullet.transform.position = gun.bulletSpawn.position;
        
        bullet.SetActive(true);
        bullet.transform.GetComponentInChildren<TrailRenderer>().Clear();
        // The follow script tracks this bullet for the camera rig.
        slowMotionCamera.transform.parent.gameObject.GetComponent<BulletFollowScript>().bullet = bullet;
        Time.timeScale = slowMotionTime;
        target = hitRay.point;
        targetBottle = hitRay.collider.gameObject;
        bullet.transform.LookAt(targetBottle.transform);
        // The initial distance is recorded after LookAt and positioning, so progress is measured
        // from the real spawn point.
        distanceBulletToTarget = target - bullet.transform.position;
        Debug.Log("--->"+ distanceBulletToTarget.magnitude);

    }
    void SlowMotionShooting(Vector3 target)
    {
        try
        {
            // Phase = ((D + D/100 - remaining) / D) * 176 degrees. At launch that is 1.76°, so
            // speed is about 0.03; at halfway it is 89.76°, about 1; near impact it is about
            // 177.8°, about 0.04. The D/100 term keeps the starting speed above zero so the bullet
            // can begin moving.
            bulletMoveSinWaveVale = Mathf.Sin(((((distanceBulletToTarget.magnitude + (distanceBulletToTarget.magnitude/100)) - (target - bullet.transform.position).magnitude) / (distanceBulletToTarget.magnitude)) * 176) * Mathf.Deg2Rad);
        }
        catch(Exception e)
        {
            Debug.Log("error" + e);
        }
      

        // Step length scales with that sine ramp and with D/5, so longer shots move proportionally
        // faster and take a similar number of frames.
        bullet.transform.position = Vector3.MoveTowards(bullet.transform.position, target, Time.deltaTime * bulletMovementTime* bulletMoveSinWaveVale * (distanceBulletToTarget.magnitude / 5));
        distanceBulletToTargetInPer = ((target - bullet.transform.position).magnitude * 100) / (distanceBulletToTarget.magnitude);
        if (distanceBulletToTargetInPer < 100)
            slowMotionCamera.transform.parent.gameObject.GetComponent<BulletFollowScript>().smoothFollow = (smootFollow / (101 - distanceBulletToTargetInPer));
        // Arrival within 0.1 units ends the sequence. Flags and time scale are reset here, the
        // bottle is counted, and its parent is destroyed a second later.
        if (Vector3.Distance(bullet.transform.position, target) <= 0.1)
        {
            isShoot = false;
            isShootStart = false;
            targetBottle.transform.parent.GetComponent<ExplosionBottle>().Explosion(PlayerCamera.transform.position);
            Time.timeScale = 1f;
            StartCoroutine(bulletFollowStop(1f));
            Debug.Log("Bullet hit the target" + slowMotionCamera.gameObject.name);
            manager.bottleShoot();
            Destroy(bullet);
            Destroy(targetBottle.transform.parent.gameObject,1f); 
            
        }
    }

    IEnumerator bulletFollowStop(float time)
    {
        // Runs after the time scale is back to 1, so this is one real second after impact.
        yield return new WaitForSeconds(time);
        PlayerCamera.enabled = true;
        slowMotionCamera.transform.parent.parent.gameObject.SetActive(false);
    }

    void CameraFollow()
    {
        Debug.Log("camera Follow Start");
       
        // Places the rig root at the offset captured in Start relative to the current aim. It also
        // resets the inner pivot before switching from the player camera to the slow-motion
        // camera.
        slowMotionCamera.transform.parent.parent.rotation = transform.rotation;
        slowMotionCamera.transform.parent.parent.position = transform.position - offsetBulletCamera;
        slowMotionCamera.transform.parent.localPosition = Vector3.zero;
        slowMotionCamera.transform.parent.localRotation = Quaternion.identity;
        PlayerCamera.enabled = false;
        slowMotionCamera.transform.parent.parent.gameObject.SetActive(true);
    }
}
