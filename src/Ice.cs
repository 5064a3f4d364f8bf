/*
 * Wears down a block's strength through hit() calls and through collisions faster than the
 * threshold, and destroys the block once its strength minus one fixed hit is zero or less.
 */
using DG.Tweening;
using UnityEngine;
public class Ice : MonoBehaviour
{
    [Tooltip("Ice Hit Count")]
    public int iceOneHitPowe;
    public float iceTotalPower;
    int noOfHit;
    
    Collider myCollider;

    [Tooltip("Collision relativeVelocity to make one hit")]
    [Range(4, 15)]
    public int iceMinimumStrongPower = 4;

    public void hit( )
    {
        if (( iceTotalPower - iceOneHitPowe) <= 0)
        {
            Destroy(this.gameObject);
        }
        else
        {
            iceTotalPower -= iceOneHitPowe;
        }
      
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.relativeVelocity.magnitude > iceMinimumStrongPower)
        {
            Debug.Log(other.collider.name + "  power::"+ other.relativeVelocity.magnitude);
            iceTotalPower -= other.relativeVelocity.magnitude;
            // Example: a total of 10 hit at a speed of 6 leaves 4, and 4 minus a one-hit power of
            // 3 is 1, so the block survives.
            if ((iceTotalPower - iceOneHitPowe) <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
