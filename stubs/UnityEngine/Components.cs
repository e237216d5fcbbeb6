// Stand-in for the Unity engine's built-in components and physics: box colliders that are
// axis-aligned at their object's position, rays, renderers, materials, cameras and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal int id;

        /// <summary>
        /// Any collider that is not a BoxCollider is a unit box here, and a box ignores its
        /// object's rotation and scale and has no center offset; in Unity a box collider turns and
        /// scales with its transform.
        /// </summary>
        internal Vector3 extents { get { return ((this as BoxCollider)?.size ?? new Vector3(1, 1, 1)) * 0.5f; } }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, e = extents + other.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }

        // Distance along a unit direction to where the ray enters the box; -1 when it misses or starts inside.
        internal float Enter(Vector3 origin, Vector3 direction)
        {
            Vector3 p = transform.position, e = extents;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i] - p[i], d = direction[i];
                if (d == 0)
                {
                    if (Math.Abs(o) > e[i])
                        return -1;
                    continue;
                }
                float a = (-e[i] - o) / d, b = (e[i] - o) / d;
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near < 0 || near > far ? -1 : near;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component { }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(); }
    }

    // Orthographic: a screen point (x, y) is x along the camera's right and y along its up.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity takes the point in pixels and, for its default perspective camera, spreads rays
        /// out from the camera; here the point is in world units from the camera and every ray
        /// points along forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + transform.right * position.x + transform.up * position.y, transform.forward);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out RaycastHit hit); }

        // The nearest enabled collider of an active object along the ray, leaving out any whose box holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude, nearest = float.PositiveInfinity;
            if (length == 0)
                return false;
            Vector3 unit = direction * (1 / length);
            foreach (Collider c in Engine.colliders)
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy)
                    continue;
                float t = c.Enter(origin, unit);
                if (t >= 0 && t < nearest)
                {
                    nearest = t;
                    hitInfo.collider = c;
                    hitInfo.point = origin + unit * t;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
