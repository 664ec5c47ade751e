// Stand-in for the Unity engine's services (not Unity itself): physics, camera, input, application and settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    // An axis-aligned box from its object's position and localScale
    public class BoxCollider : Component
    {
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The nearest box that the ray enters
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            // Only BoxCollider objects are tested, with no layer mask and no rotation; Unity's
            // Raycast also hits other collider kinds and by default skips the Ignore Raycast
            // layer.
            foreach (BoxCollider box in Player.components.OfType<BoxCollider>().Where(b => b.gameObject.activeInHierarchy))
            {
                Vector3 center = box.transform.position, half = box.transform.localScale * 0.5f;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (center[i] - half[i] - ray.origin[i]) / ray.direction[i];
                    float t2 = (center[i] + half[i] - ray.origin[i]) / ray.direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near < hit.distance)
                {
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, transform = box.transform };
                }
            }
            return hit.transform != null;
        }
    }

    public enum ForceMode { Force, Impulse }

    // Turns the pushes it is given and gravity into velocity and position at each physics step, resting on the box below
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 push, ForceMode mode = ForceMode.Force)
        {
            // Mass is ignored here, as if it were 1, whereas Unity divides both Force and Impulse
            // by the Rigidbody's mass; Unity also has two more force modes that this stub lacks.
            if (mode == ForceMode.Impulse) velocity += push;
            else force += push;
        }

        void FixedUpdate()
        {
            velocity += (force + Physics.gravity) * Time.deltaTime;
            force = Vector3.zero;
            Vector3 next = transform.position + velocity * Time.deltaTime;
            RaycastHit hit;
            // The only collision is resting on the box straight below; unlike Unity, nothing stops
            // sideways motion and nothing bounces.
            if (Physics.Raycast(new Ray(transform.position, Vector3.down), out hit) && next.y < hit.point.y + transform.localScale.y / 2)
            {
                next.y = hit.point.y + transform.localScale.y / 2;
                velocity.y = 0;
            }
            transform.position = next;
        }
    }

    // A pinhole camera on a fixed screen
    public class Camera : Behaviour
    {
        public const float width = 800, height = 600;
        public float fieldOfView = 60f;

        public static Camera main
        {
            // Takes the first active camera, whereas Unity's Camera.main is the first enabled
            // camera tagged MainCamera.
            get { return Player.components.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy); }
        }

        float Spread { get { return 2 * MathF.Tan(fieldOfView * MathF.PI / 360f); } }

        public Ray ViewportPointToRay(Vector3 point)
        {
            var local = new Vector3((point.x - 0.5f) * Spread * width / height, (point.y - 0.5f) * Spread, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 point)
        {
            return ViewportPointToRay(ScreenToViewportPoint(point));
        }

        public Vector3 ScreenToViewportPoint(Vector3 point)
        {
            return new Vector3(point.x / width, point.y / height, point.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 point)
        {
            return new Vector3(point.x * width, point.y * height, point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return ViewportToScreenPoint(new Vector3(local.x / (local.z * Spread * width / height) + 0.5f, local.y / (local.z * Spread) + 0.5f, local.z));
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static List<Touch> touches = new List<Touch>(), next = new List<Touch>();
        static Dictionary<int, Vector2> last = new Dictionary<int, Vector2>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        // Host: a finger at a screen point in the next frame; its delta is from that finger's last point
        public static void AddTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            Vector2 previous;
            if (phase == TouchPhase.Began || !last.TryGetValue(fingerId, out previous)) previous = position;
            last[fingerId] = position;
            next.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = position - previous });
        }

        internal static void NextFrame()
        {
            touches = next;
            next = new List<Touch>();
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DominoGame");

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit()
        {
            // Only sets a flag, whereas in a Unity player the application exits.
            Player.Quitting = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void LoadLevel(string name)
        {
            LoadLevelAsync(name);
        }

        // The scene is replaced at the end of the frame
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Player.ScheduleScene(name);
        }
    }

    // Kept in memory
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return values.ContainsKey(key) ? (int)values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue) { return values.ContainsKey(key) ? (float)values[key] : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class GUITexture : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class RectOffset
    {
        public int top, bottom;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and the rect's rotation, scale and pivot, and always returns
            // true; Unity's version returns false when the point's ray misses the rectangle's
            // plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
