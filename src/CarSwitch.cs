using UnityEngine;

public class CarSwitch : MonoBehaviour
{
	public Transform[] Cars;

	public Transform MyCamera;

	public void CurrentCarActive(int current)
	{
		int num = 0;
		foreach (Transform obj in Cars)
		{
			if (current == num)
			{
				MyCamera.GetComponent<VehicleCamera>().target = obj;
				MyCamera.GetComponent<VehicleCamera>().Switch = 0;
				MyCamera.GetComponent<VehicleCamera>().cameraSwitchView = obj.GetComponent<VehicleControl>().carSetting.cameraSwitchView;
				obj.GetComponent<VehicleControl>().activeControl = true;
			}
			else
			{
				obj.GetComponent<VehicleControl>().activeControl = false;
			}
			num++;
		}
	}
}
