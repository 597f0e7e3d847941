// Stand-in for Unity physics: sphere/capsule colliders scaled by their transform, trigger enters (one of the two a trigger), OverlapSphere, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Nearest point of the collider's volume to p (p itself when inside).
        public virtual Vector3 ClosestPoint(Vector3 p) => transform.position;

        internal static float Max(Vector3 s) => Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));

        internal static Vector3 Ball(Vector3 p, Vector3 c, float r)
        {
            Vector3 d = p - c;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        public override Vector3 ClosestPoint(Vector3 p) => Ball(p, transform.TransformPoint(center), radius * Max(transform.lossyScale));
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;

        // Along the local y axis.
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(0, height * Math.Abs(s.y) / 2 - r);
            Vector3 c = transform.TransformPoint(center), a = transform.up;
            float t = Mathf.Clamp(Vector3.Dot(p - c, a), -half, half);
            return Ball(p, c + a * t, r);
        }
    }

    public static class Physics
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.colliders.Where(c => Live(c) && (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();

        static bool Live(Collider c) => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && Engine.InScene(c.gameObject);

        // Alternating projections between two convex volumes: meets a common point if they overlap.
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position;
            for (int i = 0; i < 32; i++)
            {
                Vector3 q = b.ClosestPoint(p), p2 = a.ClosestPoint(q);
                if ((p2 - q).sqrMagnitude < 1e-8f) return true;
                if ((p2 - p).sqrMagnitude < 1e-12f) return false;
                p = p2;
            }
            return false;
        }

        internal static void Step()
        {
            Collider[] live = Engine.colliders.Where(Live).ToArray();
            var now = new HashSet<(int, int)>();
            var fresh = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    // A pair counts when either collider is a trigger, with no Rigidbody needed;
                    // Unity sends trigger messages only when one of the two has a Rigidbody.
                    if (ReferenceEquals(a.transform.root, b.transform.root) || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a.id, b.id));
                    if (!touching.Contains((a.id, b.id))) fresh.Add((a, b));
                }
            touching = now;
            // Only pairs that begin to touch are passed on, with no stay or exit calls as Unity
            // sends.
            foreach ((Collider a, Collider b) in fresh)
            {
                if (!Live(a) || !Live(b))
                {
                    touching.Remove((a.id, b.id));
                    continue;
                }
                Engine.Trigger(a.gameObject, b);
                Engine.Trigger(b.gameObject, a);
            }
        }

        internal static void Clear() { touching.Clear(); }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here as a new layer, where Unity returns -1 for it.
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
