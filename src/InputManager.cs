using UnityEngine;

/// <summary>
/// Raises MouseMoved with the mouse axes on each frame that they move.
/// </summary>
public class InputManager : MonoBehaviour
{
    public delegate void MouseMovedAction(float x, float y);

    public static event MouseMovedAction MouseMoved;

    void Update()
    {
        float x = Input.GetAxis("Mouse X");
        float y = Input.GetAxis("Mouse Y");
        if (x != 0 || y != 0)
        {
            MouseMoved?.Invoke(x, y);
        }
    }
}
