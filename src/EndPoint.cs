/*
 * Marks the object's position in the Scene view with a solid orange sphere of radius 0.5.
 */
using UnityEngine;


public class EndPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {

        Gizmos.color = new Color(1, 0.5f, 0, 1);
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
