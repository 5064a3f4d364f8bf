using UnityEngine;

public class BulletRotted : MonoBehaviour
{
    public float ratationSpeed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins about local z at ratationSpeed × 50 degrees per second.
        transform.Rotate(Vector3.forward * ratationSpeed * 50 * Time.deltaTime, Space.Self);
    }
}
