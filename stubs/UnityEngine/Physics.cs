// Plain stand-in for Unity, written from what the game's scripts call: box colliders, rigidbodies, raycasts, triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// An axis-aligned box around its transform's position
public class Collider : Component
{
    public Vector3 center;
    public Vector3 size = new Vector3(1f, 1f, 1f);
    public bool isTrigger;

    /// <summary>
    /// Bounds ignore rotation and scale, unlike Unity's BoxCollider, which follows both.
    /// </summary>
    private Vector3 min => transform.position + center - size / 2f;
    private Vector3 max => transform.position + center + size / 2f;

    internal bool Overlaps(Vector3 lo, Vector3 hi)
    {
        for (int i = 0; i < 3; i++) if (max[i] < lo[i] || hi[i] < min[i]) return false;
        return true;
    }

    internal bool Overlaps(Collider o) { return Overlaps(o.min, o.max); }

    internal bool Hit(Vector3 origin, Vector3 dir, out float near)
    {
        near = 0f;
        float far = float.MaxValue;
        for (int i = 0; i < 3; i++)
        {
            float a = (min[i] - origin[i]) / dir[i], b = (max[i] - origin[i]) / dir[i];
            if (float.IsNaN(a) || float.IsNaN(b)) return false;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
        }
        return near <= far;
    }
}

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool freezeRotation;

    public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
}

public struct RaycastHit
{
    public Vector3 point;
    public float distance;
    public Collider collider;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) { return mask.value; }
    public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
}

public static class Physics
{
    internal static HashSet<(Collider, Collider)> touching = new();

    // The nearest non-trigger box on the mask's layers, skipping boxes that hold the origin
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
    {
        hitInfo = new RaycastHit { distance = maxDistance };
        Vector3 dir = direction.normalized;
        // Triggers are always skipped, unlike Unity, which hits them by default; mask -1 also
        // keeps the Ignore Raycast layer that Unity's default mask leaves out.
        foreach (Collider c in Colliders())
            if (!c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && !c.Overlaps(origin, origin) && c.Hit(origin, dir, out float d) && d <= hitInfo.distance)
                hitInfo = new RaycastHit { point = origin + dir * d, distance = d, collider = c };
        return hitInfo.collider != null;
    }

    private static List<Collider> Colliders()
    {
        List<Collider> list = new();
        foreach (GameObject go in Engine.objects)
            if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Collider box) list.Add(box);
        return list;
    }

    internal static void Step()
    {
        foreach (GameObject go in Engine.objects)
        {
            Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
            if (body == null) continue;
            body.velocity.y -= 9.81f * Time.deltaTime;
            // Bodies pass through solid colliders here, while Unity resolves the collisions.
            go.transform.position += body.velocity * Time.deltaTime;
        }
        HashSet<(Collider, Collider)> now = new();
        List<Collider> colliders = Colliders();
        foreach (Collider trigger in colliders)
            foreach (Collider other in colliders)
            {
                if (!trigger.isTrigger || other.gameObject == trigger.gameObject || other.GetComponent<Rigidbody>() == null || !trigger.Overlaps(other)) continue;
                now.Add((trigger, other));
                if (touching.Contains((trigger, other))) continue;
                // Only entry is sent here, with no OnTriggerStay or OnTriggerExit as in Unity.
                foreach (Component c in trigger.gameObject.components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, "OnTriggerEnter", other);
                foreach (Component c in other.gameObject.components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, "OnTriggerEnter", trigger);
            }
        touching = now;
    }
}
