/*
 * Sets up a female crowd character each time it is enabled. It picks a normal skin, collects and
 * freezes the child Rigidbodies, sets AnimationType 1 to 5 in enum order, and shows only the prop
 * that type uses. A self-restarting coroutine rerolls AnimationSubType once a second.
 * EnableRagdoll passes the body to physics and deactivates the object a second later, after which
 * a re-enable repeats the setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Girl_Animation_play : MonoBehaviour
{
    public enum Animations
    {
        Sitting,
        Standing,
        Walk,
        WalkWithGlass,
        WalkWithTray

    }
    public GameObject childGameObject;
    public Rigidbody[] allPartsRigibody;
    public Animator _animator;
    public Material[] NormalSkin;
    public SkinnedMeshRenderer SkinRenderer;
    public AudioClip killSound;
    public Animations animationType;
    public GameObject Glass;
    public GameObject Tray;

    // Use this for initialization
    void OnEnable()
    {
        _animator.enabled = true;
        allPartsRigibody = childGameObject.GetComponentsInChildren<Rigidbody>();
        SkinRenderer.material = NormalSkin[Random.Range(0, NormalSkin.Length)];
        DisableRagdoll();
        // Every case sets both Glass and Tray, so props from an earlier setup are cleared when the
        // object is re-enabled with another type.
        switch (animationType)
        {
            case Animations.Sitting:
                _animator.SetInteger("AnimationType", 1);
                Glass.SetActive(true);
                Tray.SetActive(false);
                break;
            case Animations.Standing:
                _animator.SetInteger("AnimationType", 2);
                Glass.SetActive(false);
                Tray.SetActive(false);
                break;
            case Animations.Walk:
                _animator.SetInteger("AnimationType", 3);
                Glass.SetActive(false);
                Tray.SetActive(false);
                break;
            case Animations.WalkWithGlass:
                _animator.SetInteger("AnimationType", 4);
                Glass.SetActive(true);
                Tray.SetActive(false);
                break;
            case Animations.WalkWithTray:
                _animator.SetInteger("AnimationType", 5);
                Glass.SetActive(false);
                Tray.SetActive(true);
                break;

        }
        StartCoroutine(ChangeAnimations(1));
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator ChangeAnimations(float time)
    {
        yield return new WaitForSeconds(time);
        // Integer Random.Range excludes its top value, giving 0 to 5. Deactivating the object
        // stops the chain.
        _animator.SetInteger("AnimationSubType", Random.Range(0, 6));
        StartCoroutine(ChangeAnimations(1));

    }
    // Set the Ragdoll functionality false;
    private void DisableRagdoll()
    {
        // Element 0 keeps a solid collider. Each later part must have a Collider, whose trigger
        // flag lets it pass through other colliders while animated.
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
        // The Animator goes off before the parts turn dynamic, so it no longer writes over the
        // physics pose.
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
