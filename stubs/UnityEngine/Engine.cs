// Stand-in for the Unity engine: objects, components, scripts and the frame loop that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Puts a copy of the original and its components into the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            // Rotation is ignored in this stub, unlike Unity, which gives the copy that rotation
            // as well as the position.
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once in this stub, where Unity destroys it at the end
            // of the frame; a component passed here removes nothing, while Unity would destroy
            // that component.
            Engine.objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public int layer;
        public Transform transform;

        // A prefab is made with inScene false: nothing reaches it until it is copied.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            position += translation;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class SerializeField : Attribute
    {
    }

    public class MonoBehaviour : Component
    {
        private const BindingFlags anyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        // Start runs once, before the script's first other message.
        internal void Begin()
        {
            if (!started)
            {
                started = true;
                GetType().GetMethod("Start", anyMethod)?.Invoke(this, null);
            }
        }

        // Messages are found by name, private ones too.
        internal void Send(string message, object argument = null)
        {
            Begin();
            var method = GetType().GetMethod(message, anyMethod);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }

    // What the editor and the player do: runs the scene a frame at a time.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour behaviour, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;

        // One fixed step with the axes held for it: a pending scene load, Start, FixedUpdate, physics,
        // Update, then the Invokes that are due.
        public static void Step(IDictionary<string, float> axes)
        {
            Input.axes = axes;
            SceneManager.LoadPending();
            time += Time.fixedDeltaTime;
            foreach (var behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                behaviour.Begin();
            }
            Broadcast("FixedUpdate");
            Physics2D.Simulate();
            Broadcast("Update");
            var due = invokes.Where(i => i.time <= time + 1e-4).OrderBy(i => i.time).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var invoke in due.Where(i => objects.Contains(i.behaviour.gameObject)))
            {
                invoke.behaviour.Send(invoke.method);
            }
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, argument);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var o in objects.ToList().Where(objects.Contains))
            {
                Send(o, message, null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects() => Engine.objects.ToArray();
    }

    public static class SceneManager
    {
        private static Scene active;
        private static string pending;

        // The host builds a loaded scene's objects here.
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Takes effect when the next frame begins.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending != null)
            {
                Engine.objects.Clear();
                Engine.invokes.Clear();
                Physics2D.contacts.Clear();
                active = new Scene { name = pending };
                pending = null;
                sceneLoaded?.Invoke(active);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        // The host calls onClick.Invoke() when the button is clicked.
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
