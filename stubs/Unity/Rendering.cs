// Stand-in for Unity rendering: renderers, materials, meshes, textures, sprites as plain data; Camera, frustum tests, Gizmos.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material own;

        // Per-renderer instance, made from the shared material on first use.
        public Material material
        {
            get => own ??= sharedMaterial = sharedMaterial is null ? new Material() : new Material(sharedMaterial);
            set => own = sharedMaterial = value;
        }

        public Bounds bounds
        {
            get
            {
                // Bounds here are a unit cube at the transform's position scaled by lossyScale,
                // with no rotation; Unity uses the rendered mesh's world-space bounds.
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Camera : Behaviour
    {
        float fov = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public float fieldOfView { get => fov; set => fov = Mathf.Clamp(value, 1e-5f, 179f); }
        /// <summary>
        /// Aspect here is always the screen's width over height and can't be set; Unity's
        /// Camera.aspect is settable and by default also follows the viewport rect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.SceneObjects()
            .Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabled);
    }

    public static class GeometryUtility
    {
        // Planes left, right, bottom, top, near, far; normals point into the frustum.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.forward, u = t.up, r = t.right;
            double v = camera.fieldOfView * Mathf.Deg2Rad / 2, h = Math.Atan(Math.Tan(v) * camera.aspect);
            float cv = (float)Math.Cos(v), sv = (float)Math.Sin(v), ch = (float)Math.Cos(h), sh = (float)Math.Sin(h);
            return new[]
            {
                new Plane(r * ch + f * sh, p),
                new Plane(-r * ch + f * sh, p),
                new Plane(u * cv + f * sv, p),
                new Plane(-u * cv + f * sv, p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane pl in planes)
            {
                Vector3 n = pl.normal;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (pl.GetDistanceToPoint(c) + reach < 0) return false;
            }
            return true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing in this stub; Unity draws a wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
