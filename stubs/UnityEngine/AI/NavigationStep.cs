// Engine stand-in (not Unity): the host's per-frame navigation step: every active, enabled NavMeshAgent moves along its path.
using UnityEngine.AI;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void NavigationStep(float dt)
        {
            foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Step(dt);
        }
    }
}
