using UnityEngine;

/// <summary>
/// Base of the aim controls. It calls the handlers of the script beneath it by name: OnStart once,
/// OnUpdate and OnMouseMoved every frame, OnTouchedMovedAnywhere while a touch moves and
/// On_Accelerometer while the device reports acceleration.
/// </summary>
public class TouchLogic : MonoBehaviour
{
    void Start()
    {
        SendMessage("OnStart", SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        SendMessage("OnUpdate", SendMessageOptions.DontRequireReceiver);
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            SendMessage("OnTouchedMovedAnywhere", SendMessageOptions.DontRequireReceiver);
        }
        SendMessage("OnMouseMoved", SendMessageOptions.DontRequireReceiver);
        if (Input.acceleration != Vector3.zero)
        {
            SendMessage("On_Accelerometer", SendMessageOptions.DontRequireReceiver);
        }
    }
}
