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
            // Each entry creates a buff with a fresh ID from the game manager.
            buff.buffsid = GameManager.GetGameManager().GetInsID();
            buff.buffType = BuffType.Move;
            buff.addtype = AddType.Mul;
            buff.value = this.friction;
            // DontRequireReceiver lets objects without a handler, such as props, pass through
            // without an error.
            other.gameObject.SendMessage("AddMoveBuff", buff, SendMessageOptions.DontRequireReceiver);
        }

        private void OnTriggerExit(Collider other)
        {
            // The removal request sends this component's instance ID, which is not the ID given to
            // the buff on entry.
            other.gameObject.SendMessage("RemoveMoveBuff", base.GetInstanceID(), SendMessageOptions.DontRequireReceiver);
        }
    }
}
