/*
 * Makes one car in Cars the driven one: the camera targets it and takes its camera view setting,
 * while every other car in the array has its control switched off.
 */
using UnityEngine;

public class CarSwitch : MonoBehaviour
{
	public Transform[] Cars;

	public Transform MyCamera;

	public void CurrentCarActive(int current)
	{
		int index = 0;
		foreach (Transform car in Cars)
		{
			if (current == index)
			{
				MyCamera.GetComponent<VehicleCamera>().target = car;
				MyCamera.GetComponent<VehicleCamera>().Switch = 0;
				MyCamera.GetComponent<VehicleCamera>().cameraSwitchView = car.GetComponent<VehicleControl>().carSetting.cameraSwitchView;
				car.GetComponent<VehicleControl>().activeControl = true;
			}
			else
			{
				car.GetComponent<VehicleControl>().activeControl = false;
			}
			index++;
		}
	}
}
