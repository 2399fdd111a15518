/*
 * Marks the object's position in the Scene view with a solid green sphere of radius 0.5.
 */
using UnityEngine;

public class LanchPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
