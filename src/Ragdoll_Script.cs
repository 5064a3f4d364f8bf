/*
 * Switches a character between walking under animation and falling as a physics ragdoll. Start
 * collects every rigidbody, turns the ragdoll off and records the starting pose. EnableRagdoll
 * turns off the animator and the capsule and makes the limbs solid and subject to gravity.
 * DisableRagdoll turns the limbs back into kinematic triggers. ApplyForce enables the ragdoll
 * before pushing one part, and ResetCharacter returns to the recorded pose.
 */
using UnityEngine;

public class Ragdoll_Script : MonoBehaviour
{
    CapsuleCollider thisCollider;
    public Rigidbody[] allParts;
    Rigidbody thisRB;
    Animator thisAnime;

    Ray mtsRay;
    public LayerMask rayLayer;


    /// <summary>
    /// Recorded in Start after the ragdoll is turned off; ResetCharacter puts them back.
    /// </summary>
    Vector3 initPos, initRot;

    void Start()
    {
        thisCollider = GetComponent<CapsuleCollider>();
        // GetComponentsInChildren also returns the root's own rigidbody, so both loops skip it by
        // comparing game objects.
        allParts = GetComponentsInChildren<Rigidbody>();
        thisRB = GetComponent<Rigidbody>();
        thisAnime = GetComponent<Animator>();

        DisableRagdoll();
        thisAnime.Play("Walking");
        initPos = transform.position;
        initRot = transform.localEulerAngles;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            EnableRagdoll();
        }

        mtsRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(mtsRay.origin, mtsRay.direction * 100, Color.red);

    }
    /// <summary>
    /// Applies force on the given rigidbody in the given direction of the force power.
    /// </summary>
    public void ApplyForce(Rigidbody r , Vector3 dir)
    {
        Debug.Log("Ragdoll enabling called");
        EnableRagdoll();
        // Scales dir by 300 as an impulse, so a unit direction adds 300 units of momentum at once.
        r.AddForce(300 * dir, ForceMode.Impulse);
        


    }
    /// <summary>
    /// Enabling the ragdoll.
    /// </summary>
    public void EnableRagdoll()
    {
       
        thisCollider.enabled = false;
        thisRB.freezeRotation = false;
        foreach (Rigidbody rb in allParts)
        {
            if (rb.gameObject != gameObject)
            {
                rb.isKinematic = false;
                rb.useGravity = true;
             
                // Each limb needs a Collider on the same object as its rigidbody, because
                // GetComponent returns null otherwise.
                rb.GetComponent<Collider>().isTrigger = false;
            }
        }
        thisRB.freezeRotation = false;
        thisRB.isKinematic = false;
        thisAnime.enabled = false;
        thisRB.useGravity = true;
    }

    public void DisableRagdoll()
    {
        foreach (Rigidbody rb in allParts)
        {
            if (rb.gameObject != gameObject)
            {
                rb.useGravity = false;
                rb.isKinematic = true;
                rb.GetComponent<Collider>().isTrigger = true;
            }
        }
        thisRB.freezeRotation = true;
        thisRB.constraints = RigidbodyConstraints.FreezeRotation;
    }

    /// <summary>
    /// Restores the starting pose and animation, undoes EnableRagdoll's root changes, then returns
    /// the limbs to trigger mode.
    /// </summary>
    public void ResetCharacter()
    {
        transform.position = initPos;
        transform.localEulerAngles = initRot;
        thisAnime.enabled = true;
        thisAnime.Play("Walking");
        thisCollider.enabled = true;
        thisRB.isKinematic = true;
        thisRB.useGravity = false;
        DisableRagdoll();
    }
  
}
