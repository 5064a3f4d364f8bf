/*
 * Rotates the gun from touch swipes, mouse drags and accelerometer tilt, writing pitch and yaw
 * targets x and y that are clamped to configured ranges. OnUpdate eases the applied angles xx and
 * yy toward them, but only while the EventSystem has no selected UI object. OnStart seeds both
 * angle pairs from targetPlayer and shifts a yaw range that crosses 0/360 so it can be clamped as
 * one span.
 */
using UnityEngine;
using System;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;

public class SwipeRotationGun : TouchLogic
{
    [Header("Camera Range")]
    public float minX, maxX, minY, maxY;
    public Transform targetPlayer;
    public float SwipeRotateSpeed = 5.0F;
    public bool isFreeMoveY = false;
    float x, y, xx, yy;
    ReloadGunUI _reloadGun;
    /// <summary>
    /// Set when minY &gt; maxY. It disables the 0/360 jump logic, because yaw then lives in
    /// minY..maxY+360.
    /// </summary>
    bool isYRangeWrapped;
    [Header("Accelometer Values")]
    public float AccelometerRotationSpeed = 10.0F;
    float AccelerometerUpdateInterval = 1.0f / 100.0f;
    float LowPassKernelWidthInSeconds = 1.0f / 1000.0f;
    Vector3 lowPassValue = Vector3.zero;

    void OnStart()
    {
        xx = x = targetPlayer.transform.eulerAngles.x;
        yy = y = targetPlayer.transform.eulerAngles.y;
        Debug.Log("start y value" + y);
        _reloadGun = FindObjectOfType<ReloadGunUI>();

        // When minY > maxY, yaw is shifted by 360 so the wrapped range is continuous. For example,
        // 300..60 becomes 300..420, and only a start yaw below minY is shifted into it.
        if (minY > maxY)
        {
            maxY = maxY + 360;
            yy = y = y < minY ? y + 360 : y;
            isYRangeWrapped = true;
        }
        Debug.Log("start after y value" + y);
    }
    void OnUpdate()
    {
        // Rotation is frozen while any UI object is selected, but the targets can still change
        // meanwhile.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            if (xx != x || yy != y)
            {
                if (xx != x)
                {
                    // t = deltaTime*10: at 30 fps about a third of the remaining gap closes per
                    // frame.
                    xx = Mathf.LerpAngle(xx, x, Time.deltaTime * 10);
                }
                if (yy != y)
                {
                    yy = Mathf.LerpAngle(yy, y, Time.deltaTime * 10);
                }
                targetPlayer.transform.eulerAngles = new Vector3(xx, yy, 0);
            }
        }

    }
    void OnTouchedMovedAnywhere()
    {
        // No aiming input is taken while the reload control is being dragged.
        if (_reloadGun != null && _reloadGun.isDraging)
        {
            return;
        }
        // Both axes receive the delta twice per call. A swipe up lowers pitch and a swipe right
        // raises yaw.
        x -= Input.GetTouch(0).deltaPosition.y * SwipeRotateSpeed * Time.deltaTime;
        x -= Input.GetTouch(0).deltaPosition.y * SwipeRotateSpeed * Time.deltaTime;
        y += Input.GetTouch(0).deltaPosition.x * SwipeRotateSpeed * Time.deltaTime;
        y += Input.GetTouch(0).deltaPosition.x * SwipeRotateSpeed * Time.deltaTime;

        if (isFreeMoveY)
        {
            if (!isYRangeWrapped)
            {
                // In an unwrapped free-yaw range, crossing below 0 snaps to 360 and crossing above
                // 360 snaps to 0. The clamp then keeps yaw inside minY..maxY.
                if (y <= -0.01)
                {
                    y = 360;
                }
                else if (y >= 360.01)
                {
                    y = 0;
                }
            }
        }
        x = Mathf.Clamp(x, minX, maxX);
        y = Mathf.Clamp(y, minY, maxY);
        Debug.Log("x:" + x + " y::" + y);

    }
    void OnMouseMoved()
    {
        // Needs horizontal mouse motion and a held left button. The vertical axis is read only
        // inside this check.
        if (Input.GetAxis("Mouse X") != 0.0f && Input.GetMouseButton(0))
        {
            x -= Input.GetAxisRaw("Mouse Y") * Time.deltaTime * SwipeRotateSpeed * 20;
            x -= Input.GetAxisRaw("Mouse Y") * Time.deltaTime * SwipeRotateSpeed * 20;
            y += Input.GetAxisRaw("Mouse X") * Time.deltaTime * SwipeRotateSpeed * 20;
            y += Input.GetAxisRaw("Mouse X") * Time.deltaTime * SwipeRotateSpeed * 20;
            if (!isYRangeWrapped)
            {
                if (y <= -0.01)
                {
                    y = 360;
                }
                else if (y >= 360.01)
                {
                    y = 0;
                }
            }
            x = Mathf.Clamp(x, minX, maxX);
            y = Mathf.Clamp(y, minY, maxY);
        }
    }
    float ClamplAngle(float value, float min, float max)
    {
        return 0.1f;
    }

    void On_Accelerometer()
    {
        Debug.Log("Accelometer");
        Vector3 v = lowpass();
        // Forward/back tilt (acceleration y) raises pitch and sideways tilt (acceleration x)
        // lowers yaw, then both are clamped.
        x += v.y * AccelometerRotationSpeed;
        y -= v.x * AccelometerRotationSpeed;
        x = Mathf.Clamp(x, minX, maxX);
        y = Mathf.Clamp(y, minY, maxY);
    }
    Vector3 lowpass()
    {
        // 0.01 / 0.001 gives 10, which Lerp clamps to 1, so no smoothing remains and the raw
        // reading is returned.
        float fl = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
        lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, fl);


        return lowPassValue;
    }
}
