/*
 * Maps named axes and actions to keys. The axes come from WASD, and actions from a table that only
 * binds "Attack" to Mouse0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Привязки ввода
/// </summary>
public static class mInput
{
    private static Dictionary<string, KeyCode> actions = new Dictionary<string, KeyCode>
    {
        { "Attack", KeyCode.Mouse0 },
    };

    public static float GetAxis(string axis)
    {
        // Gives -1, 0 or 1; holding D and A together gives 0, and any other axis name gives 0.
        if (axis == "Horizontal") return Key(KeyCode.D) - Key(KeyCode.A);
        if (axis == "Vertical") return Key(KeyCode.W) - Key(KeyCode.S);
        return 0f;
    }

    public static bool GetKey(string action)
    {
        // An action not in the table throws KeyNotFoundException.
        return Input.GetKey(actions[action]);
    }

    public static bool GetKeyDown(string action)
    {
        return Input.GetKeyDown(actions[action]);
    }

    private static float Key(KeyCode key)
    {
        return Input.GetKey(key) ? 1f : 0f;
    }
}
