/*
 * Gives a bottle a random colour and shatters it once when hit hard enough. Start picks the
 * material, which ExplosionBottle later copies onto the shards. A fast collision hands off to
 * ExplosionBottle and reports the hit to LevelManager.
 */
using UnityEngine;

public class Bottle : MonoBehaviour
{
    public ExplosionBottle _explosion;
    public float explosionForce;
    [Header("Diffrent color Materials")]
    public Material[] colorMaterials;
    private LevelManager _levelManager;
    private MeshRenderer messRenderer;
    [HideInInspector]
    public Material useMaterial;
    bool isExplod = false;
    // Use this for initialization
    void Start()
    {

        _levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        messRenderer = GetComponent<MeshRenderer>();
        useMaterial = colorMaterials[Random.Range(0, colorMaterials.Length)];
        messRenderer.material = useMaterial;
        var main = _explosion.particles2.main;
        main.startColor = useMaterial.GetColor("_ReflectColor");
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision other)
    {
        // Only impacts whose relative speed exceeds explosionForce count. The flag stops a second
        // hit from exploding the bottle again during the second before its parent is destroyed.
        if (other.relativeVelocity.magnitude > explosionForce && !isExplod)
        {
            Debug.Log("ForceOUTHER-->>" + other.collider.name);
            Debug.Log("ForceOUTHER-->>" + other.relativeVelocity.magnitude);
            Destroy(transform.parent.gameObject, 1);
            _explosion.Explosion(-Vector3.up);
            _levelManager.bottleShoot();
            isExplod = !isExplod;
        }
    }

}
