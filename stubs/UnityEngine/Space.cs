// Stand-in for the engine's maths types in space (UnityEngine 3.x scripting API): the maths half
// of Transform (its hierarchy half is in Core.cs), Camera, colliders and Physics.Raycast.
// Left-handed, degrees; a camera looks down its +Z axis in the world and down -Z in camera space.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Transform parent
        {
            get { return parentRaw; }
            // keeps the world pose, as the engine does
            set
            {
                for (Transform t = value; t != null; t = t.parentRaw)
                    if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its own child"); return; }
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                SetParentRaw(value);
                position = pos;
                rotation = rot;
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                localScl = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
            }
        }

        public Vector3 position
        {
            get { return parentRaw == null ? localPos : parentRaw.localToWorldMatrix.MultiplyPoint3x4(localPos); }
            set { localPos = parentRaw == null ? value : parentRaw.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return parentRaw == null ? localRot : parentRaw.rotation * localRot; }
            set { localRot = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        // the scale in the world, ignoring the skew that rotated non-uniform parents give
        public Vector3 lossyScale { get { return parentRaw == null ? localScl : Vector3.Scale(parentRaw.lossyScale, localScl); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentRaw == null ? m : parentRaw.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);
        Matrix4x4? customProjection;

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

        // the first enabled camera on an active object tagged "MainCamera", else one named "Main Camera"
        public static Camera main
        {
            get
            {
                Camera named = null;
                foreach (GameObject g in Engine.objects)
                {
                    if (!g.activeInHierarchy) continue;
                    Camera c = g.GetComponent(typeof(Camera)) as Camera;
                    if (c == null || !c.enabled) continue;
                    if (g.tag == "MainCamera") return c;
                    if (named == null && g.name == "Main Camera") named = c;
                }
                return named;
            }
        }

        // in pixels, origin bottom-left
        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect
        {
            get
            {
                Rect p = pixelRect;
                return p.width > 0 && p.height > 0 ? p.width / p.height : (float)Screen.width / Screen.height;
            }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set { customProjection = value; }
        }

        public void ResetProjectionMatrix() { customProjection = null; }

        // the inverse of the camera's pose (scale ignored) with Z flipped: camera space looks down -Z
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        // x, y in 0..1 across the camera's rect; z the distance in front of the camera in world units
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(p);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w != 0f ? clip.w : 1e-7f;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
        }

        // pixels, origin bottom-left; z as in WorldToViewportPoint
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / Math.Max(r.width, 1f), (p.y - r.y) / Math.Max(r.height, 1f), p.z);
        }

        // from the near plane through the viewport point
        public Ray ViewportPointToRay(Vector3 v)
        {
            Matrix4x4 inv = projectionMatrix.inverse, toWorld = cameraToWorldMatrix;
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            Vector3 near = toWorld.MultiplyPoint3x4(inv.MultiplyPoint(new Vector3(nx, ny, -1f)));
            Vector3 mid = toWorld.MultiplyPoint3x4(inv.MultiplyPoint(new Vector3(nx, ny, 0f)));
            return new Ray(near, mid - near);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        // 0..1 across the face hit (see BoxCollider)
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        // the axis-aligned world box around the collider
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public virtual bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = new RaycastHit(); return false; }
    }

    // A box in the object's local space (center, size), turned, moved and scaled with the object.
    // textureCoord on a face runs as on a cube whose every face shows its picture upright, seen
    // from outside: u to the viewer's right, v up, with local +Y as up on the side faces, +Z as up
    // on the top face and -Z on the bottom. So on the -Z face u follows +X and v follows +Y; on +Z
    // u follows -X; on +X u follows +Z; on -X u follows -Z.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 e = size * 0.5f;
                Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                return b;
            }
        }

        // Slab test in the box's local space; a ray starting inside the box does not hit it, as in the engine.
        public override bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            if (toLocal == Matrix4x4.zero) return false;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f || tMin > distance) return false;

            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1f : 1f;
            Vector3 worldNormal = new Vector3(
                toLocal[0, 0] * n.x + toLocal[1, 0] * n.y + toLocal[2, 0] * n.z,
                toLocal[0, 1] * n.x + toLocal[1, 1] * n.y + toLocal[2, 1] * n.z,
                toLocal[0, 2] * n.x + toLocal[1, 2] * n.y + toLocal[2, 2] * n.z).normalized;

            Vector3 p = o + d * tMin, f = Vector3.zero;
            for (int i = 0; i < 3; i++) f[i] = hi[i] > lo[i] ? Mathf.Clamp01((p[i] - lo[i]) / (hi[i] - lo[i])) : 0.5f;
            Vector2 uv;
            if (axis == 2) uv = new Vector2(n.z < 0 ? f.x : 1f - f.x, f.y);
            else if (axis == 0) uv = new Vector2(n.x > 0 ? f.z : 1f - f.z, f.y);
            else uv = new Vector2(f.x, n.y > 0 ? f.z : 1f - f.z);

            hit.point = ray.GetPoint(tMin);
            hit.normal = worldNormal;
            hit.distance = tMin;
            hit.textureCoord = uv;
            hit.collider = this;
            return true;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers);
        }

        // The nearest hit among the enabled colliders of active objects in the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            if (ray.direction == Vector3.zero) return false;
            bool any = false;
            foreach (GameObject g in Engine.objects.ToList())
            {
                if (!g.activeInHierarchy || ((1 << g.layer) & layerMask) == 0) continue;
                foreach (Component c in g.components)
                {
                    Collider col = c as Collider;
                    if (col == null || !col || !col.enabled) continue;
                    if (col.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hit.distance))
                    {
                        hit = h;
                        any = true;
                    }
                }
            }
            return any;
        }
    }
}
