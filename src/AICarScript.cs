using UnityEngine;

/// <summary>
/// An AI car's path and state as the respawn trigger and the sensors read and write them.
/// </summary>
public class AICarScript : MonoBehaviour
{
    public Transform[] path;
    public int currentPathObj;
    public int respawnCounter;
    public int deadlockcounter;
    public int reverCounter;
    public bool reversing;

    [Header("Sensors")]
    public bool isBreakFront;
    public bool isfrontSTRTsensor;
    public bool isfrontSTLtsensor;
    public bool isfrontstRTANsensor;
    public bool isfrontstLFANsensor;
    public bool isrightside;
    public bool isLestside;
    public bool isFrontMidSensor;
}
