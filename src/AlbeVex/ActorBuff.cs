using System;
using UnityEngine;

namespace AlbeVex
{
    /// <summary>
    /// A timed change of one stat on an actor. buffsid identifies it for removal; buffTime of 0 or
    /// less lasts until removed; effect is shown on the actor while it lasts.
    /// </summary>
    [Serializable]
    public class ActorBuff
    {
        public int buffsid;
        public BuffType buffType;
        public AddType addtype;
        public float value;
        public float buffTime;
        public GameObject effect;
    }
}
