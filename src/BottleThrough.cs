/*
 * Launches a bottle forward with an impulse, then every two seconds clones Bottle under the same
 * parent and throws the clone the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BottleThrough : MonoBehaviour
{

    public GameObject Bottle;
    public Rigidbody rigiBody;
    public float force;
    Vector3 v;
    bool isThrough;
    public float height = 7;
    public float slowSpeed = 3;
    public float distance = 4;
    float y;

    // Use this for initialization
    void Start()
    {
        rigiBody.AddForce(transform.forward * force, ForceMode.Impulse);
        isThrough = true;
        y = v.y;
        StartCoroutine(throughBottle(2));
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator throughBottle(float time)
    {
        yield return new WaitForSeconds(time);
        // Each coroutine starts the next one before ending, so throwing repeats until this object
        // is deactivated or destroyed. rigiBody is re-pointed at the newest clone each time.
        GameObject bottle = Instantiate(Bottle, this.Bottle.transform);
        bottle.transform.parent = this.Bottle.transform.parent;
        rigiBody = bottle.GetComponentInChildren<Rigidbody>();
        rigiBody.AddForce(transform.forward * force, ForceMode.Impulse);
        StartCoroutine(throughBottle(2));
        yield return null;
    }

}
