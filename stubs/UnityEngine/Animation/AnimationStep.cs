// Engine stand-in (not Unity): the host's per-frame animation step: every active, enabled Animator advances its controller.
namespace UnityEngine
{
    public static partial class Host
    {
        static partial void AnimationStep(float dt)
        {
            foreach (Animator a in Live<Animator>())
                if (a != null && a.isActiveAndEnabled) a.Step(dt);
        }
    }
}
