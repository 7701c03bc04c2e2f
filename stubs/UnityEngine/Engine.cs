// Stand-in for the Unity engine (UnityEngine): the frame loop, time, stored preferences, resources,
// the log, touch input, the camera and ray casts against box colliders. Engine is not Unity's: it is
// how the start and the tests run the frames that Unity would run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        static List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Set by Application.Quit; the start ends the run when it sees it.</summary>
        public static bool quit;

        /// <summary>
        /// Drops every object and coroutine, as a new start of the program would, and reads the stored
        /// preferences anew.
        /// </summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            coroutines.Clear();
            Time.time = 0;
            Input.touches = new Touch[0];
            PlayerPrefs.values = null;
            quit = false;
        }

        /// <summary>
        /// One frame: time moves on by Time.deltaTime, new behaviours of active objects get Awake and Start,
        /// then every waiting coroutine started before this frame goes on to its next yield.
        /// </summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<Coroutine> waiting = new List<Coroutine>(coroutines);
            foreach (GameObject go in new List<GameObject>(GameObject.all))
            {
                foreach (Component component in new List<Component>(go.components))
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.started && go.activeInHierarchy)
                    {
                        // Awake waits here for the next Frame and runs just before Start. Unity
                        // calls Awake as soon as the component is added to an active object.
                        if (!behaviour.awoken)
                        {
                            behaviour.RunAwake();
                        }
                        behaviour.RunStart();
                    }
                }
            }
            foreach (Coroutine coroutine in waiting)
            {
                if (!coroutine.stopped && Time.time >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                running = false;
            }
            // Only WaitForSeconds delays a coroutine. Any other yielded value, a nested coroutine
            // included, resumes it on the next frame, where Unity would wait for the nested one to
            // finish.
            WaitForSeconds wait = running ? coroutine.routine.Current as WaitForSeconds : null;
            coroutine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            if (!running || coroutine.stopped)
            {
                coroutine.stopped = true;
                coroutines.Remove(coroutine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines.FindAll(c => c.owner == owner && (methodName == null || c.methodName == methodName)))
            {
                coroutine.stopped = true;
                coroutines.Remove(coroutine);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at one sixtieth of a second; in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            // This only raises the flag. Unity's Quit closes the player.
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split('\t');
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        static string Get(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        static void Set(string key, string value)
        {
            // The whole file is written on every change. Unity keeps changes in memory until Save
            // or quitting.
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key) { return Get(key) == null ? 0 : int.Parse(Get(key), CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return Get(key) == null ? 0 : float.Parse(Get(key), CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key) ?? string.Empty; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(file);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// A file of the Resources folder beside the build, named by its path without the extension.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                // Any matching file becomes a TextAsset whatever its kind. Unity returns the asset
                // of its imported type.
                return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>The fingers on the screen this frame, set by the start.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// A perspective camera looking along its transform's forward axis.
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;
        /// <summary>
        /// The screen size is fixed here. Unity takes it from the screen or the render target.
        /// </summary>
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        float tangent { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3((2 * position.x / pixelWidth - 1) * tangent * aspect, (2 * position.y / pixelHeight - 1) * tangent, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * tangent * aspect) + 1) * pixelWidth / 2, (local.y / (local.z * tangent) + 1) * pixelHeight / 2, local.z);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box collider of an object active in the hierarchy that the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                Quaternion inverse = Quaternion.Inverse(box.transform.rotation);
                Vector3 origin = inverse * (ray.origin - box.transform.position) - box.center;
                Vector3 direction = inverse * ray.direction;
                // Because near starts at 0, a ray starting inside a box hits it at distance 0.
                // Unity's Raycast does not report a collider that contains the ray's origin.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float half = box.size[i] / 2;
                    if (Math.Abs(direction[i]) < 1e-9f)
                    {
                        if (Math.Abs(origin[i]) > half)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (-half - origin[i]) / direction[i], t2 = (half - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
