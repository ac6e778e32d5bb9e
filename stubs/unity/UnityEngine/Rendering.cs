// Stand-in for the Unity engine's rendering side (plain, in-process, draws nothing): renderers, materials, particles, cameras with a plain projection, and the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();
        /// <summary>
        /// An index past the end grows the list with zero points here, while Unity's LineRenderer
        /// needs positionCount set first and does not grow.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { while (positions.Count <= index) positions.Add(Vector3.zero); positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSize = 1;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 in this stub, while Unity reports the real display or
        /// window size; aspect and ScreenPointToRay read these fields.
        /// </summary>
        public static int width = 1280, height = 720, sleepTimeout = SleepTimeout.SystemSetting;
    }

    // Viewport: (0,0) bottom left to (1,1) top right, z = depth along the camera's forward.
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get { foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; }
        }
        float HalfHeight(float depth) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3(v.x / (h * aspect) / 2 + 0.5f, v.y / h / 2 + 0.5f, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            var o = ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }
    }
}
