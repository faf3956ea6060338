// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// the members the scripts call, and Engine, the host's part that steps a scene frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Playables;

namespace UnityEngine
{
    /// <summary>
    /// Base of the engine's objects; as in Unity, a missing one tests false.
    /// </summary>
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            return o is not null;
        }
    }

    /// <summary>
    /// A scene object holding components. An inactive object runs none of its behaviours.
    /// </summary>
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        internal IEnumerable<MonoBehaviour> behaviours { get { return components.OfType<MonoBehaviour>(); } }

        /// <summary>
        /// On an active object Awake and OnEnable run at once; on an inactive one they wait until it is activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (active)
            {
                Engine.Enable(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (active == value) { return; }

            active = value;
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (value)
                {
                    Engine.Enable(behaviour);
                }
                else
                {
                    Engine.Disable(behaviour);
                }
            }
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A script component; Engine calls its Awake, OnEnable, Start, Update and OnDisable by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine, this);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(running => running.routine == routine);
        }
    }

    /// <summary>
    /// The host's part: the scene's objects, a frame step, the player's input, and serialized fields set by
    /// name as loading a scene does.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// One frame: Start and Update of the active behaviours, one step of the running coroutines and
        /// tweens, then the playing directors; the frame's key presses and scroll are then cleared.
        /// </summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            List<(MonoBehaviour owner, IEnumerator routine)> running = routines.ToList();
            foreach (MonoBehaviour behaviour in Active().ToList())
            {
                if (!behaviour.gameObject.activeSelf) { continue; }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            foreach ((MonoBehaviour owner, IEnumerator routine) entry in running)
            {
                if (routines.Contains(entry) && !entry.routine.MoveNext())
                {
                    routines.Remove(entry);
                }
            }
            foreach (PlayableDirector director in Active().OfType<PlayableDirector>().ToList())
            {
                director.Advance(dt);
            }
            Input.keys.Clear();
            Input.mouseScrollDelta = new Vector2(0, 0);
        }

        public static void Press(KeyCode key)
        {
            Input.keys.Add(key);
        }

        public static void Scroll(float y)
        {
            Input.mouseScrollDelta = new Vector2(0, y);
        }

        /// <summary>
        /// Sets fields by name, public or private, in pairs: Set(target, "name", value, ...).
        /// </summary>
        public static T Set<T>(T target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                FieldInfo field = target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(target, namesAndValues[i + 1]);
            }
            return target;
        }

        /// <summary>
        /// Unloads the scene: what was active is disabled, and its objects and coroutines are dropped.
        /// </summary>
        public static void NewScene()
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                gameObject.SetActive(false);
            }
            objects.Clear();
            routines.Clear();
        }

        internal static void Run(IEnumerator routine, MonoBehaviour owner)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine));
            }
        }

        internal static void Enable(Component component)
        {
            if (!(component is MonoBehaviour behaviour)) { return; }

            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            Call(behaviour, "OnEnable");
        }

        internal static void Disable(MonoBehaviour behaviour)
        {
            Call(behaviour, "OnDisable");
            routines.RemoveAll(running => running.owner == behaviour);
        }

        private static IEnumerable<MonoBehaviour> Active()
        {
            return objects.Where(gameObject => gameObject.activeSelf).SelectMany(gameObject => gameObject.behaviours);
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// Position data; only the rotation is kept.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 eulerAngles;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
    }

    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator -(Vector3 v)
        {
            return new Vector3(-v.x, -v.y, -v.z);
        }

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// The keys pressed and the scroll given for the current frame, through Engine.Press and Engine.Scroll.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    /// <summary>
    /// Play mode by default. There is no browser here: OpenURL records and prints the URL.
    /// </summary>
    public static class Application
    {
        public static bool isPlaying = true;

        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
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
