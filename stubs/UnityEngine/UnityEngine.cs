// A plain stand-in for the game engine: the members the scripts call and the engine's work they rely
// on. It renders and plays nothing; the host builds the scenes and runs Engine.Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    // Every object of the loaded scene.
    internal static List<GameObject> All = new();
    internal List<Component> Components = new();
    public string name;
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        All.Add(this);
    }
    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        Components.Add(component);
        (component as MonoBehaviour)?.Call("Awake");
        return component;
    }
    public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public void SendMessage(string methodName, object value)
    {
        foreach (var behaviour in Components.OfType<MonoBehaviour>())
            behaviour.Call(methodName, value);
    }
    /// <summary>
    /// Only the object's own activeSelf is checked, so a child of an inactive parent is still
    /// found; Unity's Find skips objects that are not active in the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => All.FirstOrDefault(o => o.activeSelf && o.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component
{
    public GameObject gameObject;
    public string name => gameObject.name;
    public string tag => gameObject.tag;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool Started;

    // The engine calls a behaviour's messages by name, private ones too.
    internal void Call(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Transform : Component
{
    private readonly List<Transform> _children = new();
    /// <summary>
    /// This is a public field, so callers change position.x in place; in Unity position is a
    /// property that returns a copy, and such an assignment doesn't compile.
    /// </summary>
    public Vector3 position;
    public Transform GetChild(int index) => _children[index];
    /// <summary>
    /// A child's position here does not follow its parent, unlike Unity.
    /// </summary>
    public void SetParent(Transform parent) => parent._children.Add(this);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
}

// Every collider is a box one unit wide and high.
public class Collider2D : Component
{
    public bool isTrigger;

    internal bool Overlaps(Collider2D other) =>
        Math.Abs(transform.position.x - other.transform.position.x) < 1 &&
        Math.Abs(transform.position.y - other.transform.position.y) < 1;
}

public class Rigidbody2D : Component
{
    private List<Collider2D> _touching = new();
    public Vector2 velocity;

    // Moves by velocity, then tells the triggers this body's collider left or entered.
    internal void Step(List<Collider2D> triggers)
    {
        transform.position.x += velocity.x * Time.deltaTime;
        transform.position.y += velocity.y * Time.deltaTime;
        var own = GetComponent<Collider2D>();
        var touching = triggers.Where(t => t != own && own.Overlaps(t)).ToList();
        foreach (var left in _touching.Except(touching))
            left.gameObject.SendMessage("OnTriggerExit2D", own);
        foreach (var entered in touching.Except(_touching))
            entered.gameObject.SendMessage("OnTriggerEnter2D", own);
        _touching = touching;
    }
}

public class Sprite
{
    public string name;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Animator : Component
{
    // Nothing renders the animation, so the trigger is printed.
    public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name}: {name}");
}

public class AudioSource : Component
{
    public float volume = 1;
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
}

public class Canvas : Component
{
}

public struct Color
{
    public float r, g, b, a;
    public static Color blue => new Color { b = 1, a = 1 };
    public static Color red => new Color { r = 1, a = 1 };
    public static Color Lerp(Color from, Color to, float t)
    {
        float Lerp(float a, float b) => a + (b - a) * Math.Clamp(t, 0, 1);
        return new Color { r = Lerp(from.r, to.r), g = Lerp(from.g, to.g), b = Lerp(from.b, to.b), a = Lerp(from.a, to.a) };
    }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public enum KeyCode { E, Q, S, W }

public static class Input
{
    // Set by the host for each frame: the keys tapped in it and the Horizontal axis.
    public static HashSet<KeyCode> Tapped = new();
    public static float Horizontal;
    public static bool GetKeyDown(KeyCode key) => Tapped.Contains(key);
    /// <summary>
    /// GetKeyUp reports the same tapped keys as GetKeyDown, so a tap is both a press and a release
    /// in one frame; Unity reports a release only in the frame the key goes up.
    /// </summary>
    public static bool GetKeyUp(KeyCode key) => Tapped.Contains(key);
    public static float GetAxis(string axis) => axis == "Horizontal" ? Horizontal : 0;
}

public static class Time
{
    public static float time;
    public static float deltaTime;
    public static float timeScale = 1;
}

public static class Random
{
    private static readonly System.Random _random = new();
    public static int Range(int min, int max) => _random.Next(min, max);
}

public static class PlayerPrefs
{
    private static readonly Dictionary<string, float> _floats = new();
    public static void SetFloat(string key, float value) => _floats[key] = value;
    public static float GetFloat(string key) => _floats.GetValueOrDefault(key);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
}

public static class Application
{
    public static void Quit() => Environment.Exit(0);
}

public static class Engine
{
    // One frame: Start once before the first Update, then Update, on the behaviours of every
    // active object; then physics and triggers; then a scene load asked for during the frame.
    public static void Frame()
    {
        Time.deltaTime = Time.timeScale / 60;
        Time.time += Time.deltaTime;
        var behaviours = GameObject.All.Where(o => o.activeSelf).SelectMany(o => o.Components.OfType<MonoBehaviour>()).ToList();
        foreach (var behaviour in behaviours.Where(b => !b.Started))
        {
            behaviour.Started = true;
            behaviour.Call("Start");
        }
        foreach (var behaviour in behaviours)
            behaviour.Call("Update");
        var active = GameObject.All.Where(o => o.activeSelf).ToList();
        var triggers = active.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.isTrigger).ToList();
        foreach (var body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            body.Step(triggers);
        Input.Tapped.Clear();
        SceneManagement.SceneManager.LoadPending();
    }
}
