namespace AlbeVex
{
    using UnityEngine;

    /// <summary>
    /// Floor zone that multiplies the move speed of anything that enters it by friction.
    /// </summary>
    public class FrictionCube : MonoBehaviour
    {
        public float friction = 0.5f;

        private void OnTriggerEnter(Collider other)
        {
            ActorBuff buff = new ActorBuff();
            // The buff ID is this cube's instance ID, so the exit below removes the same buff.
            buff.buffsid = base.GetInstanceID();
            buff.buffType = BuffType.Move;
            buff.addtype = AddType.Mul;
            buff.value = this.friction;
            // DontRequireReceiver lets objects without a handler, such as props, pass through
            // without an error.
            other.gameObject.SendMessage("AddActorBuff", buff, SendMessageOptions.DontRequireReceiver);
        }

        private void OnTriggerExit(Collider other)
        {
            other.gameObject.SendMessage("RemoveActorBuff", base.GetInstanceID(), SendMessageOptions.DontRequireReceiver);
        }
    }
}
