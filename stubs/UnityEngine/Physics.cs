// Stand-in for Unity's physics: sphere colliders with ray casts, overlap tests and layer masks,
// a Rigidbody with forces, gravity and a swept collision test, and CharacterController.Move.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>The distance along the ray to the sphere grown by extra, or -1 where the ray
        /// misses it or starts inside it.</summary>
        internal float Cast(Vector3 origin, Vector3 direction, float extra)
        {
            float r = radius + extra;
            Vector3 toOrigin = origin - transform.position;
            float c = Vector3.Dot(toOrigin, toOrigin) - r * r;
            if (c <= 0f) return -1f;
            float b = Vector3.Dot(toOrigin, direction);
            float disc = b * b - c;
            if (disc < 0f) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            return t < 0f ? -1f : t;
        }
    }

    public static class Physics
    {
        static List<SphereCollider> Colliders(int layerMask)
        {
            var list = new List<SphereCollider>();
            // Only SphereCollider components are gathered, so ray casts, overlap tests and
            // Rigidbody sweeps in this stub pass through every other collider. Unity also hits
            // box, capsule, mesh and other colliders.
            foreach (GameObject g in SceneRunner.Objects)
                if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                    foreach (Component c in g.components) if (c is SphereCollider s) list.Add(s);
            return list;
        }

        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, float extra, GameObject ignore)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            direction = direction.normalized;
            foreach (SphereCollider s in Colliders(layerMask))
            {
                if (s.gameObject == ignore) continue;
                float t = s.Cast(origin, direction, extra);
                if (t >= 0f && t <= hitInfo.distance)
                {
                    hitInfo.distance = t;
                    hitInfo.collider = s;
                    Vector3 at = origin + direction * t;
                    hitInfo.point = s.transform.position + (at - s.transform.position).normalized * s.radius;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, 0f, null);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, ~0, 0f, null);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var list = new List<Collider>();
            foreach (SphereCollider s in Colliders(~0))
                if (Vector3.Distance(s.transform.position, position) <= radius + s.radius) list.Add(s);
            return list.ToArray();
        }
    }

    public class Rigidbody : Component
    {
        Vector3 velocity, force;

        public void AddForce(Vector3 f) { force += f; }

        /// <summary>One physics step a frame: force and gravity change the velocity, then the move is
        /// swept against the other colliders, and a hit calls OnCollisionEnter with the contact.</summary>
        internal void Simulate()
        {
            // Gravity is fixed at -9.81 on y, and force is added as if the mass were one. Unity
            // instead uses Physics.gravity, the useGravity flag and the body's mass.
            velocity += (force + new Vector3(0f, -9.81f, 0f)) * Time.deltaTime;
            force = Vector3.zero;
            Vector3 move = velocity * Time.deltaTime;
            SphereCollider own = GetComponent<SphereCollider>();
            RaycastHit hit;
            if (move.magnitude > 0f && Physics.Cast(transform.position, move, out hit, move.magnitude, ~0, own == null ? 0f : own.radius, gameObject))
            {
                transform.position += move.normalized * hit.distance;
                velocity = Vector3.zero;
                SceneRunner.Broadcast(gameObject, "OnCollisionEnter", new Collision { collider = hit.collider, contacts = new[] { new ContactPoint { point = hit.point } } });
                return;
            }
            transform.position += move;
        }
    }

    public class CharacterController : Component
    {
        /// <summary>
        /// In this stub Move only shifts the position, with no collision or sliding. Unity's
        /// CharacterController.Move sweeps the capsule against colliders.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }
}
