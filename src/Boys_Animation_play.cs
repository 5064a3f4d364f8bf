/*
 * Sets up a male crowd character each time it is enabled. It gathers the child Rigidbodies,
 * freezes them, sets the Animator's AnimationType from animationType, shows the matching props and
 * picks a skin: bartender skins for the tray and juggling types, normal skins otherwise. A
 * self-restarting coroutine rerolls AnimationSubType every second, and Update also rerolls it each
 * frame while the Sitting or Standing state plays. EnableRagdoll hands the body to physics and
 * deactivates the object a second later, so a later re-enable runs this setup again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boys_Animation_play : MonoBehaviour
{
    public enum Animations
    {
        Sitting,
        Standing,
        Walk,
        WalkWithGlass,
        WalkWithBottle,
        WalkWithTray,
        TwoBottleJuggling,
        ThreeBottleJuggling,
        FourBottleJuggleing,


    }
    public GameObject childGameObject;
    public Rigidbody[] allPartsRigibody;
    public Animator _animator;
    public Material[] BarTenderSkin, NormalSkin;
    public SkinnedMeshRenderer SkinRenderer;
    public AudioClip killSound;
    public Animations animationType;
    public GameObject Glass, Glass1;
    public GameObject Tray;
    public GameObject Bottle1, Bottle2, Bottle3, Bottle4, NormalBottle;

    // Use this for initialization
    void OnEnable()
    {
        _animator.enabled = true;
        // Collected from childGameObject rather than from this object.
        allPartsRigibody = childGameObject.GetComponentsInChildren<Rigidbody>();
        DisableRagdoll();
        // AnimationType runs from 1 to 8 in enum order, except that WalkWithGlass and
        // WalkWithBottle both send 4 and differ only in the prop shown.
        switch (animationType)
        {
            case Animations.Sitting:
                _animator.SetInteger("AnimationType", 1);
                Debug.Log("value" + 1);
                Glass1.SetActive(true);
                SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
                break;
            case Animations.Standing:
                _animator.SetInteger("AnimationType", 2);
                SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
                break;
            case Animations.Walk:
                _animator.SetInteger("AnimationType", 3);
                SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
                break;
            case Animations.WalkWithGlass:
                _animator.SetInteger("AnimationType", 4);
                SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
                Glass.SetActive(true);
                break;
            case Animations.WalkWithBottle:
                _animator.SetInteger("AnimationType", 4);
                NormalBottle.SetActive(true);
                SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
                break;
            case Animations.WalkWithTray:
                _animator.SetInteger("AnimationType", 5);
                SkinRenderer.material = BarTenderSkin[Random.Range(0, BarTenderSkin.Length)];
                Tray.SetActive(true);
                break;
            case Animations.TwoBottleJuggling:
                _animator.SetInteger("AnimationType", 6);
                SkinRenderer.material = BarTenderSkin[Random.Range(0, BarTenderSkin.Length)];
                // Two-bottle juggling shows Bottle2 and Bottle3, not Bottle1.
                Bottle2.SetActive(true);
                Bottle3.SetActive(true);
                break;
            case Animations.ThreeBottleJuggling:
                _animator.SetInteger("AnimationType", 7);
                SkinRenderer.material = BarTenderSkin[Random.Range(0, BarTenderSkin.Length)];
                Bottle1.SetActive(true);
                Bottle2.SetActive(true);
                Bottle3.SetActive(true);
                break;
            case Animations.FourBottleJuggleing:
                _animator.SetInteger("AnimationType", 8);
                SkinRenderer.material = BarTenderSkin[Random.Range(0, BarTenderSkin.Length)];
                Bottle1.SetActive(true);
                Bottle2.SetActive(true);
                Bottle3.SetActive(true);
                Bottle4.SetActive(true);
                break;
        }
        StartCoroutine(ChangeAnimations(1));
    }

    // Update is called once per frame
    void Update()
    {
        // Integer Random.Range excludes its upper bound, so Sitting picks from 1 to 7 and Standing
        // from 1 to 6, rerolled on every frame the state is current.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Sitting"))
        {
            _animator.SetInteger("AnimationSubType", Random.Range(1, 8));
        }
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Standing"))
        {
            _animator.SetInteger("AnimationSubType", Random.Range(1, 7));
        }
    }

    IEnumerator ChangeAnimations(float time)
    {
        yield return new WaitForSeconds(time);
        // Picks 0 to 5. Starting a fresh coroutine keeps a one-second cycle going until the object
        // is deactivated, which ends it.
        _animator.SetInteger("AnimationSubType", Random.Range(0, 6));
        StartCoroutine(ChangeAnimations(1));

    }
    // Set the Ragdoll functionality false;
    private void DisableRagdoll()
    {
        // Only element 0 becomes kinematic alone; each later part also gets a trigger collider and
        // must have a Collider.
        allPartsRigibody[0].isKinematic = true;
        for (int i = 1; i < allPartsRigibody.Length; i++)
        {
            allPartsRigibody[i].isKinematic = true;
            allPartsRigibody[i].GetComponent<Collider>().isTrigger = true;
        }
    }
    // Set the Ragdoll functionality true;
    public void EnableRagdoll()
    {
        // Stopping the Animator first keeps it from overwriting the physics pose. The deactivation
        // runs as a coroutine on this object one second later.
        _animator.enabled = false;
        allPartsRigibody[0].isKinematic = false;
        for (int i = 1; i < allPartsRigibody.Length; i++)
        {
            allPartsRigibody[i].isKinematic = false;
            allPartsRigibody[i].GetComponent<Collider>().isTrigger = false;
        }
        StartCoroutine(activeOrDeactiveGameObject(1, gameObject, false));
    }
    IEnumerator activeOrDeactiveGameObject(float time
        , GameObject obj, bool value)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(value);
    }
}
