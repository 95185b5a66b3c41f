// Stand-in for Unity's input, screen, camera and physics (UnityEngine): the fingers and keys the player
// sends, an orthographic camera over the player's screen, and rays against BoxColliders.
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];
        private static KeyCode keyDown;

        public static int touchCount => touches.Length;
        public static Vector3 mousePosition => touches.Length > 0 ? (Vector3)touches[0].position : Vector3.zero;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        // The player's fingers and keys for the next frame
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touches = new[] { new Touch { position = position, phase = phase } };
        }

        public static void AddTouch(Vector2 position, TouchPhase phase)
        {
            touches = touches.Append(new Touch { position = position, phase = phase }).ToArray();
        }

        public static void PressKey(KeyCode key)
        {
            keyDown = key;
        }

        internal static void EndFrame()
        {
            touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToArray();
            keyDown = KeyCode.None;
        }

        internal static void Reset()
        {
            touches = new Touch[0];
            keyDown = KeyCode.None;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        /// <summary>
        /// This stub takes the camera of the first active object, whatever its tag or enabled
        /// state; Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (point.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect,
                origin.y + (point.y / pixelHeight - 0.5f) * 2f * orthographicSize, origin.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 offset = point - transform.position;
            return new Vector3((offset.x / (2f * orthographicSize * aspect) + 0.5f) * pixelWidth,
                (offset.y / (2f * orthographicSize) + 0.5f) * pixelHeight, offset.z);
        }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 origin = ScreenToWorldPoint(point);
            return new Ray(new Vector3(origin.x, origin.y, transform.position.z), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
        public float distance;
    }

    public static class Physics
    {
        // The nearest enabled box of an active object along a ray that looks into the screen
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // This stub ignores the ray's direction, tests only x and y against BoxColliders
            // without rotation, and can pick a box behind the origin (negative distance). Unity
            // casts along the direction, against every collider type, and hits only what lies
            // ahead.
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject owner in PlayerLoop.objects.Where(o => o.activeInHierarchy))
            {
                BoxCollider box = owner.GetComponent<BoxCollider>();
                if (box == null || !box.enabled)
                    continue;
                Vector3 scale = owner.transform.lossyScale;
                Vector3 center = owner.transform.position + Vector3.Scale(scale, box.center);
                Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
                float distance = center.z - Mathf.Abs(half.z) - ray.origin.z;
                if (Mathf.Abs(ray.origin.x - center.x) < Mathf.Abs(half.x) && Mathf.Abs(ray.origin.y - center.y) < Mathf.Abs(half.y) && distance < hit.distance)
                    hit = new RaycastHit { collider = box, distance = distance };
            }
            return hit.collider != null;
        }
    }
}
