// A plain stand-in for the Unity engine: only what the game's scripts call, plus Engine, which
// runs the frames that Unity's player would run. No rendering, physics or scene files.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public class MonoBehaviour {
        bool started = false;

        // Like Unity: the script's own Start once, then its Update, found by name.
        internal void RunFrame() {
            if (!started) {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        void Call(string methodName) {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class GameObject {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform = new Transform();
        internal List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name) {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new() {
            T component = new T();
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : MonoBehaviour {
            foreach (MonoBehaviour component in components) {
                if (component is T found) return found;
            }
            return null;
        }
    }

    public class Transform {
        public Vector3 position;

        // Objects here have no parents, so the local position is the position.
        public Vector3 localPosition {
            get { return position; }
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public enum KeyCode {
        Escape, Return, R, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input {
        // The keys released in this frame, set by Engine.Frame.
        public static KeyCode[] keysUp = new KeyCode[0];

        public static bool GetKeyUp(KeyCode key) {
            return Array.IndexOf(keysUp, key) >= 0;
        }
    }

    public static class Time {
        public static float deltaTime;
    }

    public static class Application {
        // Asked for in this frame; whoever runs the frames loads the level after the frame.
        public static string levelToLoad;
        public static bool quitCalled;

        public static void LoadLevel(string name) {
            levelToLoad = name;
        }

        public static void Quit() {
            quitCalled = true;
        }
    }

    public static class Mathf {
        public static int Abs(int value) {
            return Math.Abs(value);
        }
    }

    public static class Random {
        static System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Unity's player loop: the loaded scene's objects in the order they were made, and one frame
    /// at a time over those that are active.
    /// </summary>
    public static class Engine {
        public static List<GameObject> objects = new List<GameObject>();

        public static void Frame(float deltaTime, params KeyCode[] keysUp) {
            Time.deltaTime = deltaTime;
            Input.keysUp = keysUp;
            Application.levelToLoad = null;
            Application.quitCalled = false;
            foreach (GameObject gameObject in objects) {
                if (!gameObject.activeSelf) continue;
                foreach (MonoBehaviour script in gameObject.components) {
                    script.RunFrame();
                }
            }
        }
    }
}
