// Plain stand-in for Unity, written from what the game's scripts call: the frame loop, time, input.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

// What Unity's player does; the host builds the scene and calls Step for each frame
public static class Engine
{
    internal const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static List<GameObject> objects = new();
    private static List<Routine> routines = new();
    private static List<(GameObject go, double at)> destroys = new();
    private static double now;
    private static int frame;

    private class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public double resumeAt;
        public int frame;
    }

    public static void Reset()
    {
        foreach (GameObject go in objects.ToArray()) if (!go.destroyed) Remove(go);
        routines.Clear();
        destroys.Clear();
        Physics.touching.Clear();
        AudioSource.played.Clear();
        Time.timeScale = AudioListener.volume = 1f;
    }

    // One frame of 0.02 s: Start, FixedUpdate and physics, Update, coroutines, due destroys
    public static void Step()
    {
        frame++;
        now += Time.deltaTime;
        foreach (MonoBehaviour b in Scripts(false)) { b.started = true; Call(b, "Start"); }
        if (Time.timeScale > 0f)
        {
            // FixedUpdate runs once per frame here. Unity runs it once per fixed timestep, which
            // can be zero, one or several times in a frame.
            foreach (MonoBehaviour b in Scripts(true)) Call(b, "FixedUpdate");
            Physics.Step();
        }
        foreach (MonoBehaviour b in Scripts(true)) Call(b, "Update");
        foreach (Routine r in routines.ToArray())
            if (r.owner.gameObject.destroyed || (r.frame < frame && now + 1e-6 >= r.resumeAt && r.owner.gameObject.activeInHierarchy && !Advance(r))) routines.Remove(r);
        foreach ((GameObject go, double at) d in destroys.ToArray())
            if (d.at <= now + 1e-6) { destroys.Remove(d); Remove(d.go); }
    }

    private static List<MonoBehaviour> Scripts(bool started)
    {
        List<MonoBehaviour> list = new();
        foreach (GameObject go in objects.ToArray())
            if (go.activeInHierarchy)
                foreach (Component c in go.components) if (c is MonoBehaviour b && b.enabled && b.started == started) list.Add(b);
        return list;
    }

    internal static void Call(object target, string name, object value = null)
    {
        MethodInfo m = target.GetType().GetMethod(name, AnyMember);
        m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        Routine r = new Routine { owner = owner, steps = steps };
        if (Advance(r)) routines.Add(r);
    }

    internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

    private static bool Advance(Routine r)
    {
        if (!r.steps.MoveNext()) return false;
        r.resumeAt = now + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0f);
        r.frame = frame;
        return true;
    }

    internal static void Destroy(GameObject go, float delay) { destroys.Add((go, now + delay)); }

    private static void Remove(GameObject go)
    {
        go.destroyed = true;
        foreach (Component c in go.components) if (c is MonoBehaviour) Call(c, "OnDestroy");
        objects.Remove(go);
        go.transform.parent?.children.Remove(go.transform);
        foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
    }
}

public static class Time
{
    public static float timeScale = 1f;
    /// <summary>
    /// deltaTime is fixed here. In Unity it is the measured frame time times timeScale, so it
    /// varies from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public enum KeyCode { W, A, S, D, LeftShift, Mouse0, R, K, Escape, Alpha1, Alpha2, Alpha3 }

// Keys and mouse as the host sets them
public static class Input
{
    public static HashSet<KeyCode> held = new(), down = new();
    public static float mouseX, mouseY;

    public static bool GetKey(KeyCode key) { return held.Contains(key); }
    public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    /// <summary>
    /// Only the two mouse axes are read here and any other name gives 0. Unity reads every axis set
    /// in its input manager, such as Horizontal.
    /// </summary>
    public static float GetAxis(string axisName) { return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f; }
}

public static class Application
{
    public static int targetFrameRate;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    /// <summary>
    /// Draws nothing. Unity draws the ray in the Scene view.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
}
