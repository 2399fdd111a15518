/*
 * Spins the object at XSpeed, YSpeed and ZSpeed degrees per second about its local axes.
 */
using UnityEngine;

public class RotateXYZ : MonoBehaviour
{
    public float XSpeed;
    public float YSpeed;
    public float ZSpeed;
    void Update()
    {
        transform.Rotate(new Vector3(Time.deltaTime * XSpeed, Time.deltaTime * YSpeed, Time.deltaTime * ZSpeed));
    }
}
