// Stand-in for the Unity engine: the frame loop that the host drives, with Time, Input, scenes and logging.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static string activeScene = "";
        internal static string requestedScene;

        // One frame: Start once on each new script of an active object, Update on all of them,
        // then the due Destroys and a requested scene load.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Scripts).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start", null);
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.gameObject.activeInHierarchy))
                script.Call("Update", null);
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (requestedScene != null) NewScene(requestedScene);
        }

        // Unloads every object and makes name the active scene.
        public static void NewScene(string name)
        {
            objects.Clear();
            destroys.Clear();
            activeScene = name;
            requestedScene = null;
        }

        public static void Press(KeyCode key) => Input.Press(key);

        public static void Release(KeyCode key) => Input.Release(key);

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, Time.time + t));

        static void Remove(GameObject obj)
        {
            foreach (Transform child in obj.transform.children.ToList()) Remove(child.gameObject);
            obj.transform.SetParent(null);
            objects.Remove(obj);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes deltaTime at 1/60 s, whereas in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, A, D, S, W, LeftAlt }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode key) { pressed.Add(key); held.Add(key); }
        internal static void Release(KeyCode key) { released.Add(key); held.Remove(key); }

        internal static void NextFrame()
        {
            (down, pressed) = (pressed, down);
            (up, released) = (released, up);
            pressed.Clear();
            released.Clear();
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        /// <summary>
        /// This stub only raises quitting, whereas Unity's Quit also closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        /// <summary>
        /// This stub writes to standard output, not to the Unity console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene loads at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) => Engine.requestedScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
