/*
 * Holds a gun's stats and effects and keeps the gun on the player. Start applies the saved skin to
 * every renderer. Update copies the position of the object tagged Player and eases the gun's
 * rotation toward it. The getters return capacity, reload time and accuracy for the stored upgrade
 * level, and reload playback is stretched to that reload time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gun : MonoBehaviour
{
    [Header("Hand Gun Information")]
    public string GunName;
    public string GunType;
    public string GunWeight;
    public float RecoilTime;
    [Tooltip("Recoil camera Shake Rotation value")]
    public float RecoilMovement;
    [Tooltip("Amount for buy Gun")]
    public int GunMoney;
    public bool isGunAiming;
    public float GunRealMoney;
    [Header("Gun Skin")]
    public GameObject gunPrefab;
    public string[] skinNames;
    public Material[] skins;
    public Sprite[] skinsImage;
    public int[] SkinMoney;
    [Header("Gun Upgrades")]
    public int[] Capacity;
    public float[] ReloadTime;
    [Tooltip("Accuracy in %")]
    public int[] Accuracy;
    public int[] UpgradesMoney;
    [Header("Gun Effect")]
    public ParticleSystem GunMazeParticle;
    public GameObject bulletHitParicleObject;
    public GameObject bulletPrefab;
    public Transform bulletSpawn;
    public GameObject bulletShell;
    public Sprite crossHair;
    [Header("Gun SFX")]
    public AudioClip shootAudioClip;
    public AudioClip relodeAudioClip, shellAudioClip;
    [Header("Animations")]
    public Animator animatorController;
    GameObject player;
    int currentUpgradeIndex;
    [Range(10, 50)]
    public float CameraFollowLerpValue = 10;
    // Use this for initialization

    void Start()
    {
        currentUpgradeIndex = PlayerPrefHelper.getGunUpgradeIndex(GunName);
        Debug.Log("===^^^^=====---" + currentUpgradeIndex + ",,name:" + GunName);
        player = GameObject.FindWithTag("Player");
        // The skin index is looked up for the currently selected gun, not by GunName, and must
        // fall within skins.
        Material selectedMaterial = skins[PlayerPrefHelper.getGunSkinIndex(PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX))];
        foreach (MeshRenderer mr in gunPrefab.GetComponentsInChildren<MeshRenderer>())
        {
            mr.material = selectedMaterial;
        }
    }

    public int GetCapacityOfGun()
    {
        // Re-read on every call, so an upgrade saved after Start takes effect at once.
        currentUpgradeIndex = PlayerPrefHelper.getGunUpgradeIndex(GunName);
        return Capacity[currentUpgradeIndex];
    }

    public float GetRelodingTime()
    {
        currentUpgradeIndex = PlayerPrefHelper.getGunUpgradeIndex(GunName);
        return ReloadTime[currentUpgradeIndex];
    }

    public int GetAccuracy()
    {
        currentUpgradeIndex = PlayerPrefHelper.getGunUpgradeIndex(GunName);
        return Accuracy[currentUpgradeIndex];
    }

    // Update is called once per frame
    void Update()
    {
        if (player.transform.rotation != transform.rotation)
        {
            // Each frame covers a fraction Time.deltaTime times CameraFollowLerpValue of the turn;
            // with 10 at 60 fps that is about 0.17, so rotation trails the player while position
            // is copied exactly.
            transform.rotation = Quaternion.Lerp(transform.rotation,
        player.transform.rotation, Time.deltaTime * CameraFollowLerpValue);
        }
        if (player.transform.position != transform.position)
        {
            transform.position = player.transform.position;

        }
    }

    public void shootAnimationStart()
    {
        Debug.Log("animation start");
        // Selected gun index 4 uses its own shoot state; any other index plays Shoot.
        if (PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX) == 4)
        {
            animatorController.Play("Shoot5ThGun");
        }
        else
        {
            animatorController.Play("Shoot");
        }
    }

    IEnumerator shootAnimationStop(float time)
    {
        yield return new WaitForSeconds(time);
        animatorController.SetBool("IsShooting", false);
    }

    public void reLoadAnimation()
    {
        // Playback speed is the inverse of the reload time: a reload time of 2 gives speed 0.5, so
        // a one-second clip lasts 2 seconds. The coroutine then restores speed 1 for every state.
        animatorController.speed = 1.0f /GetRelodingTime();
       animatorController.Play("Reload");
        StartCoroutine(reLoadAnimationStop(GetRelodingTime()));
    }

    IEnumerator reLoadAnimationStop(float time)
    {
        yield return new WaitForSeconds(time);
        animatorController.speed = 1.0f;
    }
}
