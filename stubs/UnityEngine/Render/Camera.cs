// Engine stand-in (not Unity): Camera holding its settings, with a plain perspective/orthographic projection over Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        float m_aspect = -1f;

        /// <summary>The first enabled camera in the scene tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.Live<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras { get { return Host.Live<Camera>().ToArray(); } }

        /// <summary>
        /// Always the whole screen's width (pixelHeight likewise the height), as this stub has no
        /// viewport rect; in Unity it is the width in pixels of the camera's rect, so a camera with
        /// a partial rect gives other pixel, aspect and screen-point values there.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return m_aspect > 0 ? m_aspect : (float)pixelWidth / pixelHeight; }
            set { m_aspect = value; }
        }
        public void ResetAspect() { m_aspect = -1f; }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        float HalfH(float z) { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Camera space ignores scale: looking down +z, y up.
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfH(p.z);
            float hw = hh * aspect;
            return new Vector3(p.x / hw * 0.5f + 0.5f, p.y / hh * 0.5f + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfH(position.z);
            float hw = hh * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        /// <summary>Ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir.normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
