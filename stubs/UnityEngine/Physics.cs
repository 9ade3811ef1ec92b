// Stand-in for Unity's physics and navigation, kept plain: colliders take the space of an
// axis-aligned box or a sphere scaled by their transform, overlaps send the trigger and collision
// messages, rigidbodies move by their velocity and gravity (no bouncing or pushing), and an agent
// walks in a straight line to its destination.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // A collider is a box of these half sizes around its centre, grown by a radius.
        internal virtual Vector3 Center => transform.position;
        internal virtual Vector3 Half => Abs(transform.lossyScale) * 0.5f;
        internal virtual float Radius => 0;
        internal static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal override Vector3 Half => Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center => transform.TransformPoint(center);
        internal override Vector3 Half => Vector3.zero;
        internal override float Radius { get { Vector3 s = Abs(transform.lossyScale); return radius * System.Math.Max(s.x, System.Math.Max(s.y, s.z)); } }
    }

    // The mesh's bounds: a unit box scaled by the transform.
    public class MeshCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7;

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Simulate(float dt)
        {
            List<Component> live = Engine.Live().SelectMany(g => g.components).ToList();
            foreach (Rigidbody rb in live.OfType<Rigidbody>().Where(rb => !rb.isKinematic))
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
                float spin = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (spin > 0) rb.transform.rotation = Quaternion.AngleAxis(spin, rb.angularVelocity) * rb.transform.rotation;
            }
            foreach (NavMeshAgent agent in live.OfType<NavMeshAgent>().Where(a => a.enabled)) agent.Walk(dt);

            var colliders = live.OfType<Collider>().Where(c => c.enabled).ToList();
            var shapes = colliders.Select(c => (collider: c, body: c.attachedRigidbody, center: c.Center, half: c.Half, radius: c.Radius)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var a = shapes[i];
                    var b = shapes[j];
                    Vector3 d = Collider.Abs(a.center - b.center) - a.half - b.half;
                    bool overlap = new Vector3(System.Math.Max(d.x, 0), System.Math.Max(d.y, 0), System.Math.Max(d.z, 0)).magnitude <= a.radius + b.radius;
                    if (overlap && (a.body == null || a.body != b.body)) now.Add((a.collider, b.collider));
                }
            // A new overlap sends its enter, then its stay in the same step.
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Touch(pair.Item1, pair.Item2, "Enter");
                Touch(pair.Item1, pair.Item2, "Stay");
            }
            // As in Unity, a collider that is disabled or destroyed sends no exit.
            var alive = new HashSet<Collider>(colliders);
            foreach (var pair in touching.Where(p => !now.Contains(p) && alive.Contains(p.Item1) && alive.Contains(p.Item2)).ToList())
                Touch(pair.Item1, pair.Item2, "Exit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Tell(a, "OnTrigger" + phase, b);
                Tell(b, "OnTrigger" + phase, a);
            }
            else if (phase == "Enter")
            {
                Tell(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Tell(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }

        // To the collider's object, and to its rigidbody's object when that is a parent.
        static void Tell(Collider self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, arg);
        }
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    // The stand-in's navigation mesh is open floor: every point can be reached in a straight line.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? goal;

        public bool SetDestination(Vector3 target)
        {
            goal = target;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        internal void Walk(float dt)
        {
            if (goal == null) return;
            Vector3 way = goal.Value - transform.position;
            transform.position = way.magnitude <= speed * dt ? goal.Value : transform.position + way.normalized * speed * dt;
        }
    }
}
