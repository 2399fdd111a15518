// Engine stand-in (not Unity): the host's fixed physics step: rigidbodies move, solid contacts push dynamic bodies apart (an agent's body only
// across the ground), trigger and collision messages are sent.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Host
    {
        const float PhysContactSkin = 0.01f;

        sealed class PhysPairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) { return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2); }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }

        // Pairs in touch at the last step; the value is true for a trigger pair.
        static Dictionary<(Collider, Collider), bool> s_PhysPairs = new Dictionary<(Collider, Collider), bool>(new PhysPairComparer());

        static partial void PhysicsStep(float fixedDt)
        {
            List<Rigidbody> bodies = Live<Rigidbody>();
            foreach (Rigidbody rb in bodies) rb.Integrate(fixedDt);

            // Every enabled collider in the scene, and those that move with a rigidbody.
            var all = new List<Collider>();
            var index = new Dictionary<Collider, int>(PhysRefComparer<Collider>.Instance);
            foreach (Collider c in Live<Collider>())
                if (c.enabled) { index[c] = all.Count; all.Add(c); }
            var shapes = new Shape[all.Count];
            var known = new bool[all.Count];
            var owner = new Rigidbody[all.Count];
            var moving = new List<int>();
            var order = new int[all.Count];
            foreach (Rigidbody rb in bodies)
                foreach (Collider c in rb.GetComponentsInChildren<Collider>())
                {
                    int i;
                    if (index.TryGetValue(c, out i) && owner[i] == null && c.attachedRigidbody == rb) { owner[i] = rb; order[i] = moving.Count; moving.Add(i); }
                }

            // Unity's rules: a pair needs a rigidbody on one side; a trigger on either side makes it a trigger pair,
            // otherwise it is a collision pair when one side is a non-kinematic (dynamic) body.
            var now = new Dictionary<(Collider, Collider), bool>(new PhysPairComparer());
            var touches = new List<(int, int, Vector3, Vector3)>();
            for (int mi = 0; mi < moving.Count; mi++)
            {
                int i = moving[mi];
                for (int j = 0; j < all.Count; j++)
                {
                    if (j == i || owner[j] == owner[i]) continue;
                    if (!Physics.LayersMeet(all[i].gameObject.layer, all[j].gameObject.layer)) continue;
                    if (owner[j] != null && order[j] < mi) continue;
                    bool trigger = all[i].isTrigger || all[j].isTrigger;
                    bool dynI = !owner[i].isKinematic, dynJ = owner[j] != null && !owner[j].isKinematic;
                    if (!trigger && !dynI && !dynJ) continue;
                    if (!known[i]) { shapes[i] = all[i].GetShape(); known[i] = true; }
                    if (!known[j]) { shapes[j] = all[j].GetShape(); known[j] = true; }
                    Shape si = shapes[i], sj = shapes[j];
                    float skin = trigger ? 0f : PhysContactSkin;
                    if (si.min.x > sj.max.x + skin || sj.min.x > si.max.x + skin || si.min.y > sj.max.y + skin || sj.min.y > si.max.y + skin
                        || si.min.z > sj.max.z + skin || sj.min.z > si.max.z + skin) continue;
                    Vector3 n, p; float depth;
                    if (!Physics.Overlap(si, sj, skin, out n, out depth, out p)) continue;
                    now[(all[i], all[j])] = trigger;
                    if (trigger) continue;
                    touches.Add((i, j, n, p));
                    if (depth <= 0f) continue;
                    // Push the dynamic side(s) out and stop their motion into the contact.
                    float share = dynI && dynJ ? 0.5f : 1f;
                    if (dynI) PhysPushOut(all[i], owner[i], n, depth * share, shapes, i);
                    if (dynJ) PhysPushOut(all[j], owner[j], -n, depth * share, shapes, j);
                }
            }

            var contacts = new Dictionary<(Collider, Collider), (Vector3, Vector3)>(new PhysPairComparer());
            foreach (var t in touches) contacts[(all[t.Item1], all[t.Item2])] = (t.Item3, t.Item4);
            foreach (var kv in now)
            {
                bool was = s_PhysPairs.ContainsKey(kv.Key);
                string stage = was ? "Stay" : "Enter";
                if (kv.Value) PhysSendTrigger(kv.Key.Item1, kv.Key.Item2, stage);
                else PhysSendCollision(kv.Key.Item1, kv.Key.Item2, stage, contacts[kv.Key]);
            }
            // Exit only while both colliders are still in the scene (Unity sends none for disabled or destroyed ones).
            foreach (var kv in s_PhysPairs)
            {
                if (now.ContainsKey(kv.Key) || !index.ContainsKey(kv.Key.Item1) || !index.ContainsKey(kv.Key.Item2)) continue;
                if (kv.Value) PhysSendTrigger(kv.Key.Item1, kv.Key.Item2, "Exit");
                else PhysSendCollision(kv.Key.Item1, kv.Key.Item2, "Exit", (Vector3.up, kv.Key.Item1.transform.position));
            }
            s_PhysPairs = now;
        }

        static void PhysPushOut(Collider c, Rigidbody rb, Vector3 n, float depth, Shape[] shapes, int i)
        {
            // A body that an agent keeps on the nav mesh is pushed out only across its ground, never lifted off it.
            AI.NavMeshAgent agent = rb.GetComponent<AI.NavMeshAgent>();
            if (agent != null && agent.isActiveAndEnabled) n.y = 0f;
            // A frozen axis is not moved by a contact either.
            Vector3 v = rb.Unfrozen(n * depth);
            rb.transform.position += v;
            shapes[i] = c.GetShape();
            float into = Vector3.Dot(rb.velocity, n);
            if (into < 0f) rb.velocity -= n * into;
        }

        static void PhysSendTrigger(Collider a, Collider b, string stage)
        {
            PhysSend(a, "OnTrigger" + stage, b);
            PhysSend(b, "OnTrigger" + stage, a);
        }

        static void PhysSendCollision(Collider a, Collider b, string stage, (Vector3, Vector3) contact)
        {
            PhysSend(a, "OnCollision" + stage, PhysMakeCollision(a, b, contact.Item1, contact.Item2));
            PhysSend(b, "OnCollision" + stage, PhysMakeCollision(b, a, -contact.Item1, contact.Item2));
        }

        static Collision PhysMakeCollision(Collider self, Collider other, Vector3 normal, Vector3 point)
        {
            Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
            var c = new Collision();
            c.collider = other;
            c.rigidbody = theirs;
            c.relativeVelocity = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero);
            ContactPoint cp = new ContactPoint();
            cp.point = point; cp.normal = normal; cp.thisCollider = self; cp.otherCollider = other;
            c.contacts = new[] { cp };
            return c;
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void PhysSend(Collider self, string message, object arg)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        sealed class PhysRefComparer<T> : IEqualityComparer<T> where T : class
        {
            public static readonly PhysRefComparer<T> Instance = new PhysRefComparer<T>();
            public bool Equals(T x, T y) { return ReferenceEquals(x, y); }
            public int GetHashCode(T o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
