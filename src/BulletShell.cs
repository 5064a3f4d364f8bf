using UnityEngine;

public class BulletShell : MonoBehaviour
{
    public Rigidbody _rigidBody;
    public float speed;
    // Use this for initialization
    void Start()
    {
        // Both pushes are scaled by the first frame's deltaTime, so shell ejection strength
        // depends on frame rate.
        _rigidBody.AddForce(transform.up * speed * Time.deltaTime, ForceMode.Impulse);
        _rigidBody.AddTorque(transform.right * speed * Time.deltaTime);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
