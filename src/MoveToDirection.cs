using UnityEngine;

public class MoveToDirection : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // speed is applied per frame, not per second, along the object's own forward in world
        // space.
        transform.Translate(transform.forward * speed, Space.World);
    }
}
