// A stand-in for the Unity engine (not Unity): the host side, and the engine's static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// Plays Unity's part: the scene, its frames, a crude physics step, coroutines
public static class Host
{
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> awaking = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new();
    internal static readonly HashSet<GameObject> doomed = new();
    private static HashSet<(Collider2D, Collider2D)> _touching = new();

    // Set by Application.Quit: no more frames
    public static bool quit;

    // A new, empty scene
    public static void Reset()
    {
        objects.Clear();
        awaking.Clear();
        routines.Clear();
        _touching.Clear();
        Input.axes.Clear();
        Input.pressedAt.Clear();
        Time.frameCount = 0;
        quit = false;
    }

    // Puts an object into the scene, as a scene file does
    public static GameObject Place(string name, float x, float y, float radius = 0, bool trigger = false,
            Transform parent = null, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.transform.parent = parent;
        if (radius > 0)
        {
            var collider = gameObject.AddComponent<Collider2D>();
            collider.radius = radius;
            collider.isTrigger = trigger;
        }
        return gameObject;
    }

    public static GameObject Find(string name) => objects.Find(gameObject => gameObject.name == name);

    // Fills a script's [SerializeField] field, as Unity's scene loading does
    public static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    public static void Step(int frames = 1)
    {
        for (int frame = 0; frame < frames && !quit; frame++)
        {
            Time.frameCount++;
            var waking = awaking.ToArray();
            awaking.Clear();
            // Awake and Start run in the first frame after AddComponent, whereas Unity calls Awake
            // as soon as the component is added.
            Array.ForEach(waking, behaviour => Call(behaviour, "Awake"));
            Array.ForEach(waking, behaviour => Call(behaviour, "Start"));
            // FixedUpdate runs exactly once a frame here; Unity may run it several times, or not
            // at all, in one frame.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            foreach (var waiting in routines.Where(waiting => waiting.until <= Time.time + 1E-04f).ToArray())
            {
                routines.Remove(waiting);
                Resume(waiting.owner, waiting.routine);
            }
            foreach (var gameObject in doomed) Remove(gameObject.transform);
            doomed.Clear();
            routines.RemoveAll(waiting => waiting.owner.gameObject.destroyed);
        }
    }

    internal static void Call(MonoBehaviour behaviour, string message, object value = null)
    {
        var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    private static IEnumerable<T> All<T>() => objects.ToArray().SelectMany(gameObject => gameObject.GetComponents<T>());

    private static void Each(string message)
    {
        foreach (var behaviour in All<MonoBehaviour>()) Call(behaviour, message);
    }

    private static void Remove(Transform transform)
    {
        transform.gameObject.destroyed = true;
        objects.Remove(transform.gameObject);
        transform.children.ForEach(Remove);
    }

    // Bodies move; enabled colliders of two objects that overlap enter, stay, exit
    private static void Physics()
    {
        foreach (var body in All<Rigidbody2D>()) body.transform.position += (Vector3)body.velocity * Time.deltaTime;
        var colliders = All<Collider2D>().Where(collider => collider.enabled).ToArray();
        var touching = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                // Contacts are reported even when neither object has a Rigidbody2D, unlike Unity,
                // which needs one on at least one of the two.
                if (a.gameObject != b.gameObject
                        && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    touching.Add((a, b));
            }
        }
        foreach (var (a, b) in touching) Contact(a, b, _touching.Contains((a, b)) ? "Stay" : "Enter");
        foreach (var (a, b) in _touching.Except(touching)) Contact(a, b, "Exit");
        _touching = touching;
    }

    private static void Contact(Collider2D a, Collider2D b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
            self.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D",
                    trigger ? other : new Collision2D(other.gameObject));
    }
}

// One fixed step a frame
public static class Time
{
    /// <summary>
    /// This is a fixed 0.02 s every frame, whereas Unity's deltaTime varies from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static int frameCount { get; internal set; }
    public static float time => frameCount * deltaTime;
}

public enum KeyCode { Escape = 27 }

public static class Input
{
    internal static readonly Dictionary<string, float> axes = new();
    internal static readonly Dictionary<KeyCode, int> pressedAt = new();

    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => pressedAt.GetValueOrDefault(key, -1) == Time.frameCount;

    // Host side: an axis held from now on, and a key pressed in the next frame
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    public static void PressKey(KeyCode key) => pressedAt[key] = Time.frameCount + 1;
}

public static class Application
{
    public static void Quit() => Host.quit = true;
}

public static class Debug
{
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message, Object context) => Console.WriteLine($"Error: {message} ({context.name})");
}
