/*
 * Pushes every rigidbody inside the trigger along the belt's local -x axis with forcePower on each
 * physics step.
 */
namespace AlbeVex
{
    using UnityEngine;

    public class ConveyorBelt : MonoBehaviour
    {
        public float forcePower = 5f;

        private void OnTriggerStay(Collider other)
        {
            if (other.attachedRigidbody != null)
            {
                other.attachedRigidbody.AddForce(-base.transform.right * this.forcePower);
            }
        }
    }
}
