// Stand-in for the Unity engine: physics queries over box and sphere colliders, with no simulation;
// a rigidbody only keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// How far a point lies outside the collider, 0 inside.
        /// </summary>
        internal abstract float DistanceTo(Vector3 point);

        /// <summary>
        /// Distance along the ray to the surface, or -1 when missed or when the ray starts inside.
        /// </summary>
        internal abstract float Hit(Ray ray);

        internal bool Overlaps(Collider other)
        {
            if (other is SphereCollider sphere)
                return DistanceTo(sphere.transform.position) <= sphere.radius;
            if (this is SphereCollider own)
                return other.DistanceTo(own.transform.position) <= own.radius;
            BoxCollider a = (BoxCollider)this, b = (BoxCollider)other;
            for (int i = 0; i < 3; i++)
                if (Mathf.Abs(a.transform.position[i] - b.transform.position[i]) > (a.size[i] + b.size[i]) / 2f)
                    return false;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Colliders here are centred on the transform and ignore its rotation and scale; Unity's
        /// colliders follow both and take a center offset.
        /// </summary>
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override float DistanceTo(Vector3 point)
        {
            Vector3 outside = Vector3.zero;
            for (int i = 0; i < 3; i++)
                outside[i] = Math.Max(Mathf.Abs(point[i] - transform.position[i]) - size[i] / 2f, 0f);
            return outside.magnitude;
        }

        internal override float Hit(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float low = transform.position[i] - size[i] / 2f - ray.origin[i];
                float high = transform.position[i] + size[i] / 2f - ray.origin[i];
                if (ray.direction[i] == 0f)
                {
                    if (low > 0f || high < 0f)
                        return -1f;
                    continue;
                }
                float t1 = low / ray.direction[i], t2 = high / ray.direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return (near >= 0f && near <= far) ? near : -1f;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float DistanceTo(Vector3 point)
        {
            return Math.Max(Vector3.Distance(point, transform.position) - radius, 0f);
        }

        internal override float Hit(Ray ray)
        {
            Vector3 offset = ray.origin - transform.position;
            float b = Vector3.Dot(offset, ray.direction);
            float discriminant = b * b - Vector3.Dot(offset, offset) + radius * radius;
            float t = discriminant < 0f ? -1f : -b - (float)Math.Sqrt(discriminant);
            return t >= 0f ? t : -1f;
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The force is added straight to velocity with no mass and mode ignored; Unity divides
            // an impulse by the body's mass.
            velocity = velocity + force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + torque;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct LayerMask
    {
        internal static readonly List<string> names = new List<string> { "Default" };
        int mask;

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added as a new layer, without limit; Unity returns -1 for a layer
            // that is not defined.
            if (!names.Contains(layerName))
                names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { mask = mask };
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.scene.SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled);
        }

        static IEnumerable<Collider> OnMask(int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            Collider nearest = OnMask(layerMask)
                .Select(c => (collider: c, distance: c.Hit(ray)))
                .Where(h => h.distance >= 0f && h.distance <= maxDistance)
                .OrderBy(h => h.distance)
                .FirstOrDefault().collider;
            hitInfo = new RaycastHit { transform = nearest?.transform };
            return nearest != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return OnMask(layerMask).Where(c => c.DistanceTo(position) <= radius).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Disabled cameras count here; Unity returns the first enabled one.
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>
        /// The forward ray through the camera's position; only the viewport centre is asked for.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
