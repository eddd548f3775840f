// Plain stand-in for the Unity engine, with no renderer, audio device or collision solver: it keeps
// the level's objects, runs their frames in Unity's order and moves rigidbodies by their forces alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public struct Quaternion { public static Quaternion identity; }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 right => new(1, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
    public static Vector3 operator /(Vector3 a, float k) => new(a.x / k, a.y / k, a.z / k);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public class Object
{
    public string name;
    internal bool destroyed;

    // A destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// The copy keeps the original's name and ignores rotation and children, unlike Unity, which
    /// appends (Clone) to the name, applies the rotation and copies the hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        foreach (var component in original.components.Skip(1))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // Destruction takes effect at once here, whereas Unity destroys the object at the end of
        // the frame.
        obj.destroyed = true;
        Engine.objects.Remove(obj as GameObject);
        Engine.routines.RemoveAll(r => r.owner.gameObject == obj);
    }
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value)
    {
        foreach (var script in components.OfType<MonoBehaviour>().ToList()) Engine.Call(script, methodName, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Transform : Component
{
    /// <summary>
    /// Euler angles here accumulate without wrapping, whereas Unity reports them between 0 and 360.
    /// </summary>
    public Vector3 position, eulerAngles;
    public Transform parent;
    List<Transform> children = new();

    public void SetParent(Transform value) => (parent = value).children.Add(this);
    public Transform GetChild(int index) => children[index];
    public void Rotate(Vector3 eulers) => eulerAngles += eulers;

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        float cos = MathF.Cos(angle * MathF.PI / 180), sin = MathF.Sin(angle * MathF.PI / 180);
        Vector3 v = position - point, cross = new(axis.y * v.z - axis.z * v.y, axis.z * v.x - axis.x * v.z, axis.x * v.y - axis.y * v.x);
        position = point + v * cos + cross * sin + axis * ((axis.x * v.x + axis.y * v.y + axis.z * v.z) * (1 - cos));
        eulerAngles += axis * angle;
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    /// <summary>
    /// Mass is taken as 1 here, whereas Unity divides the force by the body's mass.
    /// </summary>
    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
}

public class ConstantForce : Behaviour { public Vector3 force; }
public class Collider : Component { }
public class Collision { public Vector3 relativeVelocity; }
public class AudioClip : Object { }
public class MeshRenderer : Behaviour { }

public class AudioSource : Behaviour
{
    /// <summary>
    /// This prints the clip's name instead of playing it and ignores the volume.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound " + clip.name);
}

public class WaitForSeconds(float seconds) { public float seconds = seconds; }

public static class Physics { public static Vector3 gravity; }

public static class Time
{
    public static float time, timeScale = 1;
    /// <summary>
    /// This is a fixed 0.02 s step scaled by timeScale, whereas Unity measures each frame's real
    /// duration.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public static class Input
{
    public static Dictionary<string, float> axes = new();
    public static HashSet<string> keysDown = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(string name) => keysDown.Contains(name);
}

public static class Random
{
    public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// The host's side: the level's objects, its builder for reloads, and the frame.
public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new();
    static Action build;

    public static void Load(Action builder)
    {
        objects.ToList().ForEach(Object.Destroy);
        SceneManagement.SceneManager.loading = false;
        (build = builder)();
        Each("Start");
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        Each("Start");
        if (Time.timeScale != 0)
        {
            Each("FixedUpdate");
            foreach (var push in Live<ConstantForce>()) push.GetComponent<Rigidbody>()?.AddForce(push.force);
            foreach (var body in Live<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
        }
        Each("Update");
        foreach (var r in routines.ToList())
            if (Time.time >= r.until && routines.Remove(r)) Resume(r.owner, r.routine);
        Each("LateUpdate");
        if (SceneManagement.SceneManager.loading) Load(build);
    }

    static List<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();

    // Start runs once for each script, the others on every frame.
    static void Each(string methodName)
    {
        foreach (var script in Live<MonoBehaviour>().Where(s => s.enabled && !(s.started && methodName == "Start")))
        {
            script.started |= methodName == "Start";
            Call(script, methodName);
        }
    }

    internal static void Call(MonoBehaviour script, string methodName, params object[] args) =>
        script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}
