using UnityEngine;

public class Points : MonoBehaviour
{
    public float radius;
    void OnDrawGizmosSelected()
    {
        // The cube edge length equals radius, not twice it.
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1) * radius);

    }//on draw gizmo selected

    void OnDrawGizmos()
    {
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1) * radius);
    }//on draw gizmo


}
