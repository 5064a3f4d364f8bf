using UnityEngine;

public class MinimapSR : MonoBehaviour
{
	public Transform playerCar;
	public Transform minimapUIObj;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Keeps the minimap camera at its own height, offset 50 units on x and z from the car, so
		// it follows without tilting.
		transform.position = new Vector3 (playerCar.position.x + 50f, transform.position.y, playerCar.position.z + 50f);
		// Turns the UI marker in screen space by the car's heading around the world up axis.
		minimapUIObj.eulerAngles = new Vector3 (0, 0, playerCar.eulerAngles.y);
	}
}
