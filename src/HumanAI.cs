using UnityEngine;

public class HumanAI : MonoBehaviour
{
	public Transform wayPointsObject;
	public Transform[] allwayPOints;
	int noOfPoint;

	int currentPoint;

	Quaternion newRot;

	public float speed = 10;
	
	// Use this for initialization
	void Start () 
	{
		allwayPOints = wayPointsObject.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren also returns the parent's own Transform at index 0, so the route
		// starts at 1, and the parent needs at least one child.
		currentPoint = 1;
		transform.position = allwayPOints[currentPoint].position;
		noOfPoint = allwayPOints.Length;
		newRot = this.transform.rotation;
	}

	// Update is called once per frame
	void Update () 
	{
		// rotate and look foward to next point
		if (transform.rotation.Equals(newRot) == false)
		{
			// Lerp clamps its factor at 1, so a long frame snaps straight to the target rotation.
			transform.rotation = Quaternion.Lerp (transform.rotation, newRot, 2 * speed * Time.deltaTime);
		}


		// if near target choose next point to go
		if ((transform.position - allwayPOints[currentPoint].position).magnitude < 0.1f)
		{
			if(currentPoint < noOfPoint -1)
			{
				currentPoint++;

				var dir = allwayPOints[currentPoint].position - transform.position;
				newRot = Quaternion.LookRotation(dir);
			}
			else
			{
				// loop road
				currentPoint = 1;
				newRot = Quaternion.LookRotation(allwayPOints[currentPoint].position - transform.position);
			}
		}
		// move
		else
		{
			transform.position = Vector3.MoveTowards(transform.position, allwayPOints[currentPoint].position, speed * Time.deltaTime);
		}

	}
}
