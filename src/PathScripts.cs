/*
 * Draws a path in the Scene view from this object's child transforms, and holds a static spawn
 * flag that other scripts raise and clear. The path array is rebuilt on each gizmo pass.
 */
using UnityEngine;

public class PathScripts : MonoBehaviour
{
    public Transform[] path;
    static public bool isreadytospawn;
    Vector3 screenCenter;
    void Start()
    {

        isreadytospawn = false;

    }


    void OnDrawGizmos()
    {
        // The colour is picked by object name; any other name leaves Gizmos.color unchanged.
        if (gameObject.name == "Paths")
        {
            Gizmos.color = Color.red;
        }
        else if (gameObject.name == "Paths2")
        {
            Gizmos.color = Color.green;
        }
        else if (gameObject.name == "Paths5")
        {
            Gizmos.color = Color.blue;
        }



        // The result includes this transform and all nested descendants, so one slot is dropped.
        // For example, four children give a path of four nodes, three lines and three spheres,
        // since the first node gets no sphere.
        Transform[] pathTransform = transform.GetComponentsInChildren<Transform>();
        path = new Transform[pathTransform.Length - 1];
        int counter = 0;
        foreach (Transform e in pathTransform)
        {

            if (e != transform)
            {
                path[counter] = e;
                counter++;

            }
        }
        for (int count = 0; count < path.Length; count++)
        {
            Vector3 currentnode = path[count].position;

            if (count > 0)
            {
                Vector3 previousnode = path[count - 1].position;
                Gizmos.DrawLine(previousnode, currentnode);
                Gizmos.DrawWireSphere(currentnode, 0.5f);
            }

        }


    }
    void Update()
    {

    }
}
