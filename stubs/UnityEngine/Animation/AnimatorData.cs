// Engine stand-in (not Unity): the Animator's controller as plain prefab data - states, transitions on parameters, clip events.
using System;

namespace UnityEngine
{
    /// <summary>One state of the controller. The first state listed for a layer is that layer's default state.</summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public string tag;
        public int layer;
        /// <summary>Clip length in seconds (1 when the state has no clip).</summary>
        public float length = 1f;
        public bool loop;
        public float speed = 1f;
        /// <summary>The clip's root motion: a velocity in the object's own space (units per second) moving it while the state plays.</summary>
        public Vector3 rootMotion;
        public StateMachineBehaviour[] behaviours;
        public AnimatorTransition[] transitions;
        /// <summary>Clip events: at `time` seconds into the clip, functionName is sent to the Animator's object with the event.</summary>
        public AnimationEvent[] events;
    }

    /// <summary>A transition to the state named `to` ("Exit": back to the layer's default state), taken at once.</summary>
    [Serializable]
    public class AnimatorTransition
    {
        public string to;
        public bool hasExitTime;
        /// <summary>Normalized time; below 1 it may fire on every loop, from 1 on only once.</summary>
        public float exitTime = 1f;
        public AnimatorCondition[] conditions;
        /// <summary>Any-state transitions only: their layer, and whether they may re-enter the current state.</summary>
        public int layer;
        public bool canTransitionToSelf;
    }

    [Serializable]
    public class AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode = AnimatorConditionMode.If;
        public float threshold;
    }

    /// <summary>If/IfNot test a trigger or a non-zero parameter; the others compare a number with the threshold.</summary>
    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public enum AvatarIKGoal { LeftHand = 2, RightHand = 3 }

    public enum HumanBodyBones { Spine = 7 }
}
