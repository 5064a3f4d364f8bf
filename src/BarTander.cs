/*
 * Drives a bar character from one pose chosen in the inspector. Start collects every child
 * Rigidbody, locks them into a non-physical pose, and plays the clip that animationType names,
 * switching on the props that clip needs. Each frame, Update compares change with animationType;
 * when they differ it copies change over, hides the props and replays, so editing change at
 * runtime swaps the pose. EnableRagdoll undoes the lock and stops the Animator so physics takes
 * over the body.
 */
using UnityEngine;

public class BarTander : MonoBehaviour
{
    public enum Animations
    {
        TwoBottleJuggling,
        ThreeBottleJuggling,
        FourBottleJuggling,
        CleaningTable,
        DrunkingSleep,
        SittingDrinkingBeer,
        SittingLeaningOnTable,
        WalkCycle,
        WalkCycleWithBottle,
        WalkCycleWithGlass,
        WalkCycleWithTray,
        StandinWithTray
    }
    /// <summary>
    /// Must contain states named exactly as the strings passed to Play below, or the call finds no
    /// state to play.
    /// </summary>
    public Animator _animator;
    /// <summary>
    /// Refilled in Start from the whole hierarchy, so anything assigned in the inspector is
    /// replaced. Both ragdoll methods treat element 0, the topmost Rigidbody in hierarchy order,
    /// apart from the rest.
    /// </summary>
    public Rigidbody[] allPartsRigibody;
    public Animations animationType;
    /// <summary>
    /// Watched by Update: setting it to a value other than animationType triggers a switch on the
    /// next frame.
    /// </summary>
    public Animations change;
    public GameObject Bottle1, Bottle2, Bottle3, Bottle4, BottleWalk;
    public GameObject Glass1, Glass2;
    public GameObject Tray;
    // Use this for initialization
    void Start()
    {
        allPartsRigibody = GetComponentsInChildren<Rigidbody>();
        DisableRagdoll();
        playAnimation();
    }

    /// <summary>
    /// Props are only switched on here, never off. Before a replay, Update hides them; at Start,
    /// the props keep whatever state the scene gave them. The juggling cases add one bottle per
    /// level, so FourBottleJuggling shows Bottle1 through Bottle4.
    /// </summary>
    private void playAnimation()
    {
        switch (animationType)
        {
            case Animations.TwoBottleJuggling:
                Bottle1.SetActive(true);
                Bottle2.SetActive(true);
                _animator.Play("2_Bottle_Juggling");
                break;
            case Animations.ThreeBottleJuggling:
                Bottle1.SetActive(true);
                Bottle2.SetActive(true);
                Bottle3.SetActive(true);
                _animator.Play("3_Bottle_Juggling");
                break;
            case Animations.FourBottleJuggling:
                Bottle1.SetActive(true);
                Bottle2.SetActive(true);
                Bottle3.SetActive(true);
                Bottle4.SetActive(true);
                _animator.Play("4_Bottle_Juggling");
                break;
            case Animations.CleaningTable:
                _animator.Play("Cleaning_Table");
                break;
            case Animations.DrunkingSleep:
                _animator.Play("Drunken_Sleep");
                break;
            case Animations.SittingDrinkingBeer:
                Glass2.SetActive(true);
                _animator.Play("Sitting_Drinking_Beer");
                break;
            case Animations.SittingLeaningOnTable:
                _animator.Play("Standing_Leaning_On_Table");
                break;
            case Animations.WalkCycle:
                _animator.Play("Walk_Cycle");
                break;
            case Animations.WalkCycleWithBottle:
                BottleWalk.SetActive(true);
                _animator.Play("Walk_Cycle_With_Bottle");
                break;
            case Animations.WalkCycleWithGlass:
                Glass1.SetActive(true);
                _animator.Play("Walk_Cycle_With_Glass");
                break;
            case Animations.WalkCycleWithTray:
                Tray.SetActive(true);
                _animator.Play("walk_Cycle_With_Tray");
                break;
            case Animations.StandinWithTray:
                Tray.SetActive(true);
                _animator.Play("StandinWithTray");
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (change != animationType)
        {
            animationType = change;
            // The previous state's props are put away before the new state switches on its own;
            // props a scene leaves unset are skipped.
            foreach (GameObject prop in new[] { Bottle1, Bottle2, Bottle3, Bottle4, BottleWalk, Glass1, Glass2, Tray })
                if (prop != null) prop.SetActive(false);
            playAnimation();
        }
    }

    // Set the Ragdoll functionality false;

    private void DisableRagdoll()
    {
        // Only the first Rigidbody turns kinematic and keeps a solid collider. Every later part's
        // collider becomes a trigger, so the animated limbs pass through other colliders instead
        // of colliding.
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
        // The Animator goes off first so it stops writing bone transforms over the physics result.
        // Each part from index 1 must have a Collider, or GetComponent returns null and the loop
        // throws.
        _animator.enabled = false;
        allPartsRigibody[0].isKinematic = false;
        for (int i = 1; i < allPartsRigibody.Length; i++)
        {
            allPartsRigibody[i].isKinematic = false;
            allPartsRigibody[i].GetComponent<Collider>().isTrigger = false;
        }
    }
}
