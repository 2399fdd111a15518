/*
 * Draws a white quarter-unit sphere gizmo at this object's position.
 */
using UnityEngine;

public class MonsterLoadPoint : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(transform.position,0.25f);
    }
}
