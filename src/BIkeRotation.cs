using UnityEngine;

public class BIkeRotation : MonoBehaviour
{
    public Transform target;
    void Start()
    {
        target = GameObject.Find("Point").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Orbits the object named "Point" (found in Start) around world up at 50 degrees per
        // second.
        transform.RotateAround(target.position, Vector3.up, -50 * Time.deltaTime);
    }
}
