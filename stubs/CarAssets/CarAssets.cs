// Stand-ins for the car assets the scripts touch (Realistic Car Controller, the minimap and the
// vehicle camera and control): only the members the scripts use, keeping what is set on them.
using System.Collections.Generic;
using UnityEngine;

public class RCC_AICarController : MonoBehaviour { }

public class RCC_CarControllerV3 : MonoBehaviour { }

public class bl_MiniMapItem : MonoBehaviour
{
    public bool itemDestroyed;
    public void DestroyItem(bool immediate) => itemDestroyed = true;
}

public class VehicleCamera : MonoBehaviour
{
    public Transform target;
    public int Switch;
    public List<Transform> cameraSwitchView;
}

public class VehicleControl : MonoBehaviour
{
    public class CarSetting
    {
        public List<Transform> cameraSwitchView = new List<Transform>();
    }
    public bool activeControl;
    public CarSetting carSetting = new CarSetting();
}
