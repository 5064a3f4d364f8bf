using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;
    [SerializeField]
    [Range(0, 1)]
    private float _lerpRate;
    private float _xRotation;
    private float _yRotation;

    private void Rotate(float xMovement, float yMovement)
    {
        _xRotation += xMovement;
        _yRotation += yMovement;
    }
    void Start()
    {
        // Unsubscribed in OnDestroy so the static event stops calling into a destroyed camera.
        InputManager.MouseMoved += Rotate;
    }
    void Update()
    {
        // Stored input decays toward zero by _lerpRate each frame (0 keeps it, 1 clears it), so
        // turning eases out after the mouse stops.
        _xRotation = Mathf.Lerp(_xRotation, 0, _lerpRate);
        _yRotation = Mathf.Lerp(_yRotation, 0, _lerpRate);


        // The camera circles the target by the stored input, and LookAt then turns it to face the
        // target.
        transform.RotateAround(target.position, Vector3.up, _xRotation);
        transform.LookAt(target);
    }
    private void OnDestroy()
    {
        InputManager.MouseMoved -= Rotate;
    }
}
