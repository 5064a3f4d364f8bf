/*
 * Makes a camera chase a bullet. The parent keeps the offset it had from the bullet when enabled,
 * while this object swings around the bullet on a sine wave and always looks at it.
 */
using UnityEngine;

public class BulletFollowScript : MonoBehaviour
{

    public GameObject bullet;
    public float smoothFollow = 1000f;
    public GameObject cemraStartPostion;
    Vector3 offset;
    public ShootingMechanism _ShootingMechanism;
    float count = 1;
    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
    }
    void OnEnable()
    {
        offset = transform.parent.position - bullet.transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        if (bullet != null)
        {
            Vector3 targetPosition = bullet.transform.position + offset;
            // With smoothFollow at 1000 and 60 fps, the Lerp factor is about 16.7, which Lerp
            // clamps to 1, so the parent lands on the target every frame.
            transform.parent.position =
                Vector3.Lerp(transform.parent.position, targetPosition, smoothFollow * Time.deltaTime);

            count += 2000 * Time.deltaTime;
            transform.RotateAround(bullet.transform.position, Vector3.up, 500 * Time.deltaTime * _ShootingMechanism.bulletMoveSinWaveVale * Mathf.Sin(count * Mathf.Deg2Rad));
            transform.LookAt(bullet.transform.position);
        }
    }
}
