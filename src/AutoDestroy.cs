using UnityEngine;

/// <summary>
/// Destroys this object time seconds after it starts. With zero, it is destroyed at the end of the
/// frame.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float time;
    // Use this for initialization
    void Start()
    {
        Destroy(gameObject, time);
    }
}
