// A stand-in for the Unity engine (not Unity): math, sprites, sound and 2D physics parts.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static float Distance(Vector2 a, Vector2 b) => new Vector3(a.x - b.x, a.y - b.y, 0).magnitude;
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1E-05f ? this * (1 / magnitude) : new Vector3();
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    public Vector3 eulerAngles;

    /// <summary>
    /// The angles are kept as given, whereas Unity's eulerAngles come back normalized to 0 to 360
    /// degrees.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
}

public static class Mathf
{
    public const float Rad2Deg = 57.29578f;

    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public class Animator : Behaviour
{
    private readonly Dictionary<string, float> _parameters = new();

    public void SetFloat(string name, float value) => _parameters[name] = value;
    /// <summary>
    /// Any name is accepted here without a controller; Unity warns when a parameter does not exist.
    /// </summary>
    public void SetBool(string name, bool value) => _parameters[name] = value ? 1 : 0;
    public float GetFloat(string name) => _parameters.GetValueOrDefault(name);
    public bool GetBool(string name) => GetFloat(name) != 0;
}

public class AudioClip : Object { }

// The speakers: a clip played is a line on the console
public class AudioSource : Behaviour
{
    public AudioClip clip;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        Console.WriteLine($"[sound] {name}: {clip?.name}");
    }

    public void Stop() => isPlaying = false;
}

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public bool flipX;
    public int sortingOrder;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

// A circle
public class Collider2D : Behaviour
{
    public bool isTrigger;
    public float radius = 0.5f;
}

public class Collision2D
{
    public Collision2D(GameObject gameObject) => this.gameObject = gameObject;

    public GameObject gameObject { get; }
    public Transform transform => gameObject.transform;
}
