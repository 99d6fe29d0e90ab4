// Stands in for UnityEngine.Camera: view settings and screen/world conversions computed from the camera's transform.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        Rect m_rect = new Rect(0f, 0f, 1f, 1f);
        float m_aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }

        public Rect rect { get { return m_rect; } set { m_rect = value; } }
        public Rect pixelRect
        {
            get { return new Rect(m_rect.x * Screen.width, m_rect.y * Screen.height, m_rect.width * Screen.width, m_rect.height * Screen.height); }
            set { m_rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public static Camera[] allCameras
        {
            get
            {
                Object[] all = FindObjectsOfType(typeof(Camera));
                return Array.ConvertAll(Array.FindAll(all, o => ((Camera)o).isActiveAndEnabled), o => (Camera)o);
            }
        }
        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (s.x - r.x) / r.width : 0f, r.height != 0f ? (s.y - r.y) / r.height : 0f, s.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { return m_aspect > 0f ? m_aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); } set { m_aspect = value; } }

        /// <summary>
        /// Unity's current is the camera rendering at that moment and null outside rendering; here
        /// it always equals main.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera main
        {
            get
            {
                Camera[] cams = allCameras;
                foreach (Camera c in cams) if (c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Empty: Unity renders the camera once into its target, but here nothing is drawn.
        /// </summary>
        public void Render() { }

        Vector3 Pos { get { return transform != null ? transform.position : Vector3.zero; } }
        Quaternion Rot { get { return transform != null ? transform.rotation : Quaternion.identity; } }

        // Half extents of the view at distance z from the camera.
        Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 hs = HalfSize(v.z);
            Vector3 local = new Vector3((v.x * 2f - 1f) * hs.x, (v.y * 2f - 1f) * hs.y, v.z);
            return Pos + Rot * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(Rot) * (p - Pos);
            Vector2 hs = HalfSize(local.z);
            float hx = hs.x != 0f ? local.x / hs.x : 0f, hy = hs.y != 0f ? local.y / hs.y : 0f;
            return new Vector3((hx + 1f) * 0.5f, (hy + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? Rot * Vector3.forward : near - Pos;
            return new Ray(near, dir);
        }
        public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
    }
}
