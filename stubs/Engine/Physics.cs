// Stand-in for Unity's physics (UnityEngine): box colliders as world-aligned boxes, casts and the
// overlap messages of each fixed step. No solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3[] Corners() { return new Vector3[0]; }

        internal bool TakesPart { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }

        /// <summary>
        /// The box spans all eight transformed corners, so a rotated collider is tested as the
        /// larger world-aligned box around it, not as Unity's oriented box.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            foreach (Vector3 p in Corners())
            {
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3[] Corners()
        {
            var list = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                Vector3 h = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                list[i] = transform.TransformPoint(center + Vector3.Scale(size, h));
            }
            return list;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class LayerMask
    {
        /// <summary>The project's layer names, by index; the scene adds its own.</summary>
        public static List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string name) { return names.IndexOf(name); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) if (names.Contains(n)) mask |= 1 << names.IndexOf(n);
            return mask;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<(Collider c, Vector3 min, Vector3 max)> Live(int mask)
        {
            var list = new List<(Collider, Vector3, Vector3)>();
            foreach (GameObject go in Engine.objects)
            {
                if ((mask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    if (!c.TakesPart) continue;
                    c.Bounds(out Vector3 min, out Vector3 max);
                    list.Add((c, min, max));
                }
            }
            return list;
        }

        // Distance along the ray to the box, or -1; a start inside counts only when inside is set.
        static float Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, bool inside)
        {
            double t0 = double.MinValue, t1 = double.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                double a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            if (t1 < t0 || t1 < 0) return -1;
            return t0 >= 0 ? (float)t0 : inside ? 0 : -1;
        }

        static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float distance, int mask, float radius, bool inside)
        {
            Vector3 d = direction.normalized, r = new Vector3(radius, radius, radius);
            var hits = new List<RaycastHit>();
            foreach (var (c, min, max) in Live(mask))
            {
                // A sphere cast runs as the box grown by radius on every axis, so it hits near box
                // edges where Unity's sphere would pass. A start already inside gives distance 0
                // and point equal to origin, where Unity reports the zero vector as the point.
                float t = Enter(origin, d, min - r, max + r, inside);
                if (t >= 0 && t <= distance) hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = Cast(ray.origin, ray.direction, maxDistance, layerMask, 0, false);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask, 0, false);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask, radius, true);
        }

        /// <summary>One fixed step: overlap messages for the pairs that met or parted.</summary>
        internal static void Step()
        {
            // Pairs overlap with no Rigidbody check, while Unity sends these messages only when
            // one of the pair has a Rigidbody.
            var live = Live(-1);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i];
                    var b = live[j];
                    if (a.c.gameObject != b.c.gameObject
                        && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
                    {
                        now.Add((a.c, b.c));
                    }
                }
            }
            // Pairs keep the order of Engine.objects, so a pair is the same tuple in every step.
            var gone = contacts.Except(now).ToList();
            var met = now.Except(contacts).ToList();
            contacts = now;
            foreach (var (a, b) in met)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            // Only trigger pairs get an exit message; OnCollisionExit and the Stay messages are
            // never sent here, unlike Unity.
            foreach (var (a, b) in gone)
            {
                if ((a.isTrigger || b.isTrigger) && a.TakesPart && b.TakesPart)
                {
                    Engine.Send(a.gameObject, "OnTriggerExit", b);
                    Engine.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
        }
    }
}
