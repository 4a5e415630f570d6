// Stand-in for the Unity engine (UnityEngine.Physics): the fixed step (Rigidbody velocity moves its
// object; trigger messages for overlapping collider bounds) and the queries src makes against the
// colliders' world bounds and a layer mask (a collider whose bounds hold a ray's origin is not hit, as in Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static Dictionary<long, Collider[]> sTouching = new Dictionary<long, Collider[]>();

        private static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.Live)
                            list.Add(c);
            return list;
        }

        internal static void Step(float dt)
        {
            // Each non-kinematic Rigidbody moves by its velocity alone. Unlike Unity, this stub
            // adds no gravity, drag or collision response, so a velocity lasts until a script
            // changes it.
            foreach (GameObject go in GameObject.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Rigidbody body in go.GetComponents<Rigidbody>())
                        if (!body.isKinematic && body.velocity != Vector3.zero)
                            go.transform.position += body.velocity * dt;

            List<Collider> all = Colliders();
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Pairs with no trigger on either side are skipped. So, unlike Unity, this
                    // stub never sends OnCollisionEnter, OnCollisionStay or OnCollisionExit and
                    // never pushes solid colliders apart.
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || !Overlap(a, b))
                        continue;
                    long key = a.mId < b.mId ? ((long)a.mId << 32) | (uint)b.mId : ((long)b.mId << 32) | (uint)a.mId;
                    now[key] = new Collider[] { a, b };
                }
            }
            Dictionary<long, Collider[]> before = sTouching;
            sTouching = now;
            foreach (KeyValuePair<long, Collider[]> pair in now)
                Tell(pair.Value[0], pair.Value[1], before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (KeyValuePair<long, Collider[]> pair in before)
                if (!now.ContainsKey(pair.Key) && pair.Value[0].Live && pair.Value[1].Live)
                    Tell(pair.Value[0], pair.Value[1], "OnTriggerExit");
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.WorldBounds(out amin, out amax);
            b.WorldBounds(out bmin, out bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        /// <summary>Sends the message to each side's scripts (and its Rigidbody's object's), with the other collider.</summary>
        private static void Tell(Collider a, Collider b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        private static void Send(Collider self, Collider other, string message)
        {
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
                    if (!m.mDestroyed && go.Live && go.activeInHierarchy && other.Live)
                        Messages.Send(m, message, other, false);
        }

        /// <summary>The colliders on the mask's layers whose bounds come within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if ((c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>The nearest collider on the mask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 min, max;
                c.WorldBounds(out min, out max);
                float enter = 0f, exit = maxDistance;
                int axis = -1;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                    float v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                    float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (System.Math.Abs(v) < 1e-8f)
                    {
                        missed = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2)
                    {
                        float t = t1;
                        t1 = t2;
                        t2 = t;
                    }
                    if (t1 > enter)
                    {
                        enter = t1;
                        axis = i;
                    }
                    exit = System.Math.Min(exit, t2);
                    missed = enter > exit;
                }
                if (missed || axis < 0 || (hit && enter >= hitInfo.distance))
                    continue;
                hit = true;
                float s = axis == 0 ? -System.Math.Sign(d.x) : axis == 1 ? -System.Math.Sign(d.y) : -System.Math.Sign(d.z);
                Vector3 normal = axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
                hitInfo = new RaycastHit { point = origin + d * enter, normal = normal, distance = enter };
            }
            return hit;
        }

        internal static void Reset()
        {
            sTouching.Clear();
        }
    }
}
