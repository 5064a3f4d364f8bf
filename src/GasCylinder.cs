/*
 * Blows up a gas cylinder. Every Rigidbody within ExplosionEfectRadius is made dynamic and thrown
 * outward, an effect and a sound play, and LevelManager's HumanKilled coroutine starts. The
 * cylinder hides at once and is destroyed three seconds later.
 */
using UnityEngine;

public class GasCylinder : MonoBehaviour
{
    public float ExplosionEfectRadius;
    public float power;
    public float upForce;
    public GameObject ExplosionParticalPrefab;
    public LevelManager _levelManager;
    public AudioClip explosionAudio;
    public AudioManager _audioManaegr;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Explosion()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, ExplosionEfectRadius);
        GameObject explosionParticle = Instantiate(ExplosionParticalPrefab, this.transform);
        // Unparented so the effect outlives the cylinder's Destroy.
        explosionParticle.transform.parent = null;
        explosionParticle.transform.position = this.transform.position;
        _audioManaegr.playAudioOneShot(explosionAudio);
        foreach (Collider hit in colliders)
        {
            Debug.Log("gas hit->" + hit.name);
            Rigidbody rb = hit.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                rb.useGravity = true;
                rb.AddExplosionForce(power, transform.position, ExplosionEfectRadius, upForce, ForceMode.Impulse);
            }
        }
        // The coroutine runs on this component, so it stops when this object is destroyed three
        // seconds later.
        StartCoroutine(_levelManager.HumanKilled(2));
        GetComponent<MeshRenderer>().enabled = false;
        Destroy(gameObject, 3);
    }
}
