using UnityEngine;

/// <summary>
/// for movement of one object between two points
/// </summary>
public class TransfromBetwenTwoPoint : MonoBehaviour
{

    /// <summary>
    /// Moves this object back and forth between onePoint and twoPoint at speed units/s.
    /// </summary>
    public Vector3 onePoint;
    public Vector3 twoPoint;
    public float speed;
    private bool isOnePOintFollow;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards lands exactly on the point, and Vector3 == compares approximately, so these
        // checks trip on arrival.
        if (transform.position == onePoint)
        {
            isOnePOintFollow = false;
        }
        if (transform.position == twoPoint)
        {
            isOnePOintFollow = true;

        }
        // The flag starts false, so the object heads to twoPoint first.
        if (isOnePOintFollow)
        {
            transform.position = Vector3.MoveTowards(transform.position, onePoint, speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, twoPoint, speed * Time.deltaTime);

        }
    }
}
