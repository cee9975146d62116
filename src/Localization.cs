/*
 * Holds one string per language for each key. GetVal indexes the row by the current language, and
 * Set changes the language and then fires OnChangeLoc so listeners can redraw.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Языки: 0 - английский, 1 - русский
/// </summary>
public static class Localization
{
    public static UnityEvent OnChangeLoc = new UnityEvent();

    private static Dictionary<string, string[]> table;
    private static int lang;

    /// <summary>
    /// Must run before GetVal, which fails on the null table otherwise.
    /// </summary>
    public static void Init()
    {
        table = new Dictionary<string, string[]>
        {
            { "stat_kills", new[] { "Kills", "Убийства" } },
            { "stat_score", new[] { "Score", "Очки" } },
            { "min", new[] { "m", "м" } },
            { "sec", new[] { "s", "с" } },
            { "result_0", new[] { "Time is up", "Время вышло" } },
            { "result_1", new[] { "You died", "Вы погибли" } },
            { "stat_headshots", new[] { "Headshots", "Хедшоты" } },
            { "stat_infly", new[] { "Kills in flight", "Убийства в полёте" } },
            { "stat_time", new[] { "Time", "Время" } },
        };
    }

    public static void Set(int id)
    {
        lang = id;
        OnChangeLoc.Invoke();
    }

    public static string GetVal(string key)
    {
        // A missing key throws KeyNotFoundException, and a language id other than 0 or 1 indexes
        // past the two-entry row.
        return table[key][lang];
    }
}
