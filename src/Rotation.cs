using UnityEngine;

public class Rotation : MonoBehaviour
{

    /// <summary>
    /// Degrees per second around each local axis. Scaled time means it stops while paused.
    /// </summary>
    public Vector3 speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(speed * Time.deltaTime, Space.Self);
    }
}
