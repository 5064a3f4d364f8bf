/*
 * Handles a bullet's impact. Any collision removes the bullet a tenth of a second later, and
 * hitting a collider tagged Static also spawns the gun's hit effect at the first contact point.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Gun gun;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("collid bullet");
        if (other.collider.tag == "Static")
        {
            Debug.Log("collid bullet");
            GameObject bulletHit = gun.bulletHitParicleObject;
            Instantiate(bulletHit, other.contacts[0].point, bulletHit.transform.rotation);
        }
        Destroy(gameObject, 0.1f);
    }
}
