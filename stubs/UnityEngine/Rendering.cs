// Stand-in for Unity's rendering components (engine; not rebuilt): UnityEngine.Renderer, MeshRenderer, SpriteRenderer,
// TrailRenderer, ParticleSystemRenderer, Camera, RenderSettings, FogMode and Gizmos. Nothing is drawn. Cameras project
// points onto the 1080x1920 Screen; Renderer.CheckVisibility (called by the engine each frame after LateUpdate) sends
// OnBecameVisible / OnBecameInvisible when a renderer's box enters / leaves the view of every enabled camera.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Renderers seen by some camera at the last check; kept outside the component so clones start unseen.
        static readonly HashSet<Renderer> s_Visible = new HashSet<Renderer>(ReferenceEqualityComparer.Instance);

        // Which renderer made (or was given) each material instance; static, so a clone makes its own copy.
        static readonly ConditionalWeakTable<Material, Renderer> s_InstanceOwner = new ConditionalWeakTable<Material, Renderer>();

        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // The first read makes this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared is null)
                {
                    return null;
                }
                Renderer owner;
                if (s_InstanceOwner.TryGetValue(shared, out owner) && ReferenceEquals(owner, this))
                {
                    return shared;
                }
                Material instance = new Material(shared);
                instance.name = shared.name + " (Instance)";
                s_InstanceOwner.AddOrUpdate(instance, this);
                sharedMaterial = instance;
                return instance;
            }
            set
            {
                sharedMaterial = value;
                if (!(value is null))
                {
                    s_InstanceOwner.AddOrUpdate(value, this);
                }
            }
        }

        // The box a mesh of unit size would fill: the transform's position, rotation and lossy scale.
        internal Box WorldBox()
        {
            return Box.Of(transform, Vector3.zero, Vector3.one);
        }

        // Engine hook (not Unity API): one visibility pass over enabled renderers on active objects.
        // A disabled renderer keeps its last state until it is enabled again.
        public static void CheckVisibility()
        {
            s_Visible.RemoveWhere(r => !r || !r.gameObject.activeInHierarchy);
            List<Camera> cameras = new List<Camera>();
            foreach (Camera c in FindObjectsOfType<Camera>())
            {
                if (c.enabled)
                {
                    cameras.Add(c);
                }
            }
            List<Renderer> shown = new List<Renderer>();
            List<Renderer> hidden = new List<Renderer>();
            foreach (Renderer r in FindObjectsOfType<Renderer>())
            {
                if (!r.m_Enabled)
                {
                    continue;
                }
                Box box = r.WorldBox();
                bool seen = false;
                foreach (Camera c in cameras)
                {
                    if (c.Sees(box))
                    {
                        seen = true;
                        break;
                    }
                }
                bool was = s_Visible.Contains(r);
                if (seen && !was)
                {
                    s_Visible.Add(r);
                    shown.Add(r);
                }
                else if (!seen && was)
                {
                    s_Visible.Remove(r);
                    hidden.Add(r);
                }
            }
            foreach (Renderer r in shown)
            {
                if (r)
                {
                    r.gameObject.SendMessage("OnBecameVisible", null);
                }
            }
            foreach (Renderer r in hidden)
            {
                if (r)
                {
                    r.gameObject.SendMessage("OnBecameInvisible", null);
                }
            }
        }

        internal static void ResetState()
        {
            s_Visible.Clear();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();
        public float minVertexDistance { get; set; } = 0.1f;
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }

        // The enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
            set { m_Rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect
        {
            get
            {
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
        }

        // A world point in the camera's frame: x right, y up, z along its forward.
        Vector3 ToCameraSpace(Vector3 position)
        {
            return Quaternion.Inverse(transform.rotation) * (position - transform.position);
        }

        // Half the view's width and height at distance z from the camera.
        void HalfExtentsAt(float z, out float halfWidth, out float halfHeight)
        {
            halfHeight = z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            halfWidth = halfHeight * aspect;
        }

        // x and y in 0..1 across the camera's view, z the distance along its forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = ToCameraSpace(position);
            float halfWidth;
            float halfHeight;
            HalfExtentsAt(p.z, out halfWidth, out halfHeight);
            return new Vector3(0.5f + p.x / (2f * halfWidth), 0.5f + p.y / (2f * halfHeight), p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        // Frustum test on the box's corners: hidden only when all corners lie beyond one of the six planes.
        internal bool Sees(Box box)
        {
            Vector3[] corners = box.Corners();
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 eye = transform.position;
            int near = 0, far = 0, left = 0, right = 0, below = 0, above = 0;
            foreach (Vector3 world in corners)
            {
                Vector3 p = inverse * (world - eye);
                float halfWidth;
                float halfHeight;
                HalfExtentsAt(p.z, out halfWidth, out halfHeight);
                if (p.z < nearClipPlane) near++;
                if (p.z > farClipPlane) far++;
                if (p.x < -halfWidth) left++;
                if (p.x > halfWidth) right++;
                if (p.y < -halfHeight) below++;
                if (p.y > halfHeight) above++;
            }
            int n = corners.Length;
            return near < n && far < n && left < n && right < n && below < n && above < n;
        }
    }

    public enum FogMode
    {
        Linear = 1
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }

        // Only fog is read back.
        internal static void ResetState()
        {
            fog = false;
        }
    }

    // Editor drawing; nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}
