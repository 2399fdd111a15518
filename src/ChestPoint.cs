/*
 * Marks the object's position in the Scene view with a solid yellow sphere of radius 0.5.
 */
using UnityEngine;



public class ChestPoint : MonoBehaviour
{
    void OnDrawGizmos()
    {

        Gizmos.color = new Color(1, 1, 0, 1);
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
