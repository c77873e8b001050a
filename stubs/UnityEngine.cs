// Stand-in for the Unity engine, its UI, Events and render-pipeline parts, and TextMeshPro: only the members
// that src/ calls, with Unity's frame loop as MonoBehaviour.Frame. There is no screen or speaker.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }
    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
    public class GameObject
    {
        static readonly List<GameObject> all = new();
        public string tag;
        public readonly Transform transform = new RectTransform();
        public bool activeSelf { get; private set; } = true;
        public GameObject() { transform.gameObject = this; all.Add(this); }
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is MonoBehaviour behaviour) MonoBehaviour.added.Add(behaviour);
            return component;
        }
        /// <summary>
        /// Searches inactive objects too and returns the newest match, unlike Unity, which returns
        /// only an active one.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FindLast(o => o.tag == tag);
    }
    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }
    public class Transform : Component
    {
        public Vector2 position;
        readonly List<Transform> children = new();
        Transform parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform value) { parent?.children.Remove(this); parent = value; parent?.children.Add(this); }
    }
    public class RectTransform : Transform { }
    public class AudioSource : Component
    {
        public float pitch = 1;
        public void Play() => System.Console.WriteLine($"sound plays at pitch {pitch:0.00}");
    }
    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> added = new();
        static readonly List<MonoBehaviour> behaviours = new();
        static readonly List<(double time, MonoBehaviour target, string method)> invokes = new();
        static double time;
        public static void print(object message) => System.Console.WriteLine(message);
        /// <summary>
        /// Only detaches the object from its parent, unlike Unity, which destroys it and its
        /// components at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject gameObject) => gameObject.transform.SetParent(null);
        public void Invoke(string methodName, float seconds) => invokes.Add((time + seconds, this, methodName));
        public void CancelInvoke() => invokes.RemoveAll(i => i.target == this);
        // Loading a scene destroys the behaviours of the one before, with their pending Invokes.
        public static void UnloadScene() { added.Clear(); behaviours.Clear(); invokes.Clear(); }
        /// <summary>
        /// New behaviours get Awake on the next Frame here, unlike Unity, which calls Awake inside
        /// AddComponent on an active object.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            var starting = added.ToList();
            added.Clear();
            starting.ForEach(b => b.Call("Awake"));
            starting.ForEach(b => b.Call("Start"));
            behaviours.AddRange(starting);
            // Update runs for every started behaviour, even on hidden objects, unlike Unity, which
            // skips inactive ones.
            behaviours.ForEach(b => b.Call("Update"));
            time += deltaTime;
            foreach (var due in invokes.Where(i => i.time <= time).ToList()) { invokes.Remove(due); due.target.Call(due.method); }
        }
        void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event System.Action listeners;
        public void AddListener(System.Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public readonly UnityEvent onClick = new();
        public void Click() { if (interactable && gameObject.activeSelf) onClick.Invoke(); }
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent { }
    public class ClampedFloatParameter { public float value; }
    public class VolumeProfile
    {
        readonly List<VolumeComponent> components = new();
        public bool TryGet<T>(out T component) where T : VolumeComponent => (component = components.OfType<T>().FirstOrDefault()) != null;
        public T Add<T>(bool overrides) where T : VolumeComponent, new() { var component = new T(); components.Add(component); return component; }
    }
    public class Volume : Component { public readonly VolumeProfile profile = new(); }
}

namespace UnityEngine.Rendering.Universal
{
    public class ColorAdjustments : VolumeComponent { public readonly ClampedFloatParameter saturation = new(); }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.Component { public string text = ""; }
}
