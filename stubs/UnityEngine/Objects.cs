// A stand-in for the Unity engine (not Unity): the scene's objects and components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public string name { get; set; }

    /// <summary>
    /// Destroying a component throws a cast error here, whereas Unity removes just that component.
    /// </summary>
    public static void Destroy(Object obj) => Host.doomed.Add((GameObject)obj);

    /// <summary>
    /// This does nothing here; Unity keeps the object alive across scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }

    public static implicit operator bool(Object obj) =>
        obj != null && !(obj is Component component ? component.gameObject : obj).destroyed;
}

public class GameObject : Object
{
    private readonly List<Component> _components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public Transform transform { get; }
    public string tag { get; set; } = "Untagged";
    public int layer { get; }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        _components.Add(component);
        if (component is MonoBehaviour behaviour) Host.awaking.Add(behaviour);
        return component;
    }

    public T GetComponent<T>() where T : class => _components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

    /// <summary>
    /// A message that no script handles is silently ignored here, whereas Unity's SendMessage by
    /// default logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var behaviour in GetComponents<MonoBehaviour>()) Host.Call(behaviour, methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ??
        transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    // Runs the coroutine at once up to its first yield
    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(waiting => waiting.routine == routine);
}

// The rotation is kept, not applied
public class Transform : Component
{
    private Vector3 _localPosition;
    private Transform _parent;
    internal readonly List<Transform> children = new();

    public Vector3 position
    {
        get => _parent == null ? _localPosition : _parent.position + _localPosition;
        set => _localPosition = _parent == null ? value : value - _parent.position;
    }

    public Quaternion rotation { get; set; }

    public Transform parent
    {
        get => _parent;
        set
        {
            var world = position;
            _parent = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public Transform GetChild(int index) => children[index];
    public void SetPositionAndRotation(Vector3 position, Quaternion rotation) => (this.position, this.rotation) = (position, rotation);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class SerializeField : System.Attribute { }

public class CreateAssetMenuAttribute : System.Attribute
{
    public string fileName, menuName;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}
