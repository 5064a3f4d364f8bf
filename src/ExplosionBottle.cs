/*
 * Replaces an intact bottle with a shattered one. It removes standerBottle, spawns the cracked
 * prefab with the intact bottle's material and optional sound, plays burst particles and throws
 * nearby chunks. Bottle calls Explosion and supplies the colour.
 */
using UnityEngine;

public class ExplosionBottle : MonoBehaviour
{
    public float power = 10.0f;
    public float radius = 5.0f;
    public float upForce = 1.0f;
    public GameObject standerBottle;
    Rigidbody standerBottleRigiBody;
    public GameObject crackedBottlePrefab;
    public Transform crackedBottleParent;
    public GameObject explosionCenter;
    public ParticleSystem particles, particles2;
    // Use this for initialization
    void Start()
    {
        standerBottleRigiBody = standerBottle.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
    }

    public void Explosion(Vector3 playerPostion)
    {
        Debug.Log("explosion");
        // Moves the shard container next to the intact bottle in the hierarchy before the intact
        // bottle is removed.
        crackedBottleParent.parent = standerBottle.transform.parent;
        Destroy(standerBottle);
        GameObject crackedBottle = Instantiate(crackedBottlePrefab, crackedBottleParent);
        // Sound plays when the stored preference is 1; a missing key counts as on.
        if (PlayerPrefs.GetInt(PlayerPrefHelper.IS_SOUND_ON, 1) == 1)
        {
            crackedBottle.GetComponent<AudioSource>().Play();
        }
        particles.Play(true);
        // This runs after Destroy is requested, but Unity destroys the object only at the end of
        // the frame, so its Bottle component is still readable here.
        Material bottleMaterial = standerBottle.GetComponent<Bottle>().useMaterial;
        foreach (MeshRenderer mr in crackedBottle.GetComponentsInChildren<MeshRenderer>())
        {
            Debug.Log("=====>>>>" + mr.gameObject.name + "change color" + bottleMaterial.name);
            mr.material = bottleMaterial;

        }

        Vector3 explosionPos = explosionCenter.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.tag == "BottleChunk")
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    rb.isKinematic = false;
                    rb.useGravity = true;
                    if (hit.tag != "BottleTop")
                    {
                        rb.AddExplosionForce(power, explosionPos, radius, upForce, ForceMode.Impulse);
                    }
                    // Pushes the chunk away from playerPostion with a random strength from 0 to
                    // power. Bottle passes -Vector3.up, so a bottle at (0,0,0) is pushed along
                    // (0,1,0), and one at (3,0,0) along (3,1,0) normalized.
                    rb.AddForce((transform.position - playerPostion).normalized * Random.Range(0, power), ForceMode.Impulse);

                }
            }
        }
    }
}
