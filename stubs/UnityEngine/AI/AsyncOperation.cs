// Engine stand-in (not Unity): AsyncOperation; the stand-in's operations (nav-mesh builds) finish at once, so it is always done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
