/*
 * Makes a wheel mesh follow its WheelCollider each frame: it spins by the collider's rpm, turns by
 * the steer angle and sits where a downward raycast meets the ground.
 */
using UnityEngine;

public class AIWheelScript : MonoBehaviour
{

    public WheelCollider myWheelCollider;

    void Start()
    {
    }

    void Update()
    {
        if (!float.IsNaN(transform.eulerAngles.x) && !float.IsNaN(transform.eulerAngles.y) && !float.IsNaN(transform.eulerAngles.z))
        {
            // rpm / 60 gives turns per second, and * 360 turns that into degrees; at 120 rpm and
            // 60 fps that is 720 degrees per second, 12 per frame.
            transform.Rotate(myWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);

        }


        float angle = myWheelCollider.steerAngle - transform.localEulerAngles.z;


        if (!float.IsNaN(transform.eulerAngles.x) && !float.IsNaN(transform.eulerAngles.y) && !float.IsNaN(transform.eulerAngles.z))
        {
            if (!float.IsNaN(angle))
            {
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, angle, transform.localEulerAngles.z);
            }

        }

        RaycastHit hit;

        Vector3 wheelPosition;

        // The ray reaches radius plus suspension travel; a hit puts the wheel centre one radius
        // above the contact point, and a miss leaves it at full suspension drop.
        if (Physics.Raycast(myWheelCollider.transform.position, -myWheelCollider.transform.up, out hit, (myWheelCollider.radius + (myWheelCollider.suspensionDistance))))
        {
            wheelPosition = hit.point + (myWheelCollider.transform.up * myWheelCollider.radius);


        }
        else
            wheelPosition = myWheelCollider.transform.position - (myWheelCollider.transform.up * myWheelCollider.suspensionDistance);

        if (!float.IsNaN(wheelPosition.x) && !float.IsNaN(wheelPosition.y) && !float.IsNaN(wheelPosition.z))
        {
            transform.position = wheelPosition;

        }
    }
}
