// Plain stand-in for Unity, written from what the game's scripts call: audio, light, particles, settings.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine;

public class AudioClip : Object
{
    public float length;

    /// <summary>
    /// Unity's AudioClip has no public constructor.
    /// </summary>
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
}

public class AudioSource : Behaviour
{
    // Each play recorded by clip name, for the host to show
    public static List<string> played = new();

    public bool playOnAwake = true;
    public float spatialBlend;
    public float volume = 1f;
    public AudioClip clip;

    /// <summary>
    /// Records the clip name and plays no sound, unlike Unity.
    /// </summary>
    public void Play() { played.Add(clip.name); }
    public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot.name); }
}

public class AudioListener : Behaviour
{
    public static float volume = 1f;
}

public class Light : Behaviour { }

public class ParticleSystem : Component
{
    /// <summary>
    /// Emits nothing, unlike Unity.
    /// </summary>
    public void Emit(int count) { }
}

// Settings kept as key=value lines in a small file
public static class PlayerPrefs
{
    /// <summary>
    /// Unity keeps prefs in platform storage, not in this text file.
    /// </summary>
    public static string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "PonyShooter", "prefs.txt");
    private static Dictionary<string, string> values = new();
    private static string loadedFrom;

    private static Dictionary<string, string> Values
    {
        get
        {
            if (loadedFrom == path) return values;
            loadedFrom = path;
            values.Clear();
            if (File.Exists(path)) foreach (string line in File.ReadAllLines(path)) values[line.Split('=')[0]] = line.Split('=')[1];
            return values;
        }
    }

    public static int GetInt(string key, int defaultValue) { return Values.ContainsKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
    public static float GetFloat(string key, float defaultValue) { return Values.ContainsKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
    public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
    public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

    public static void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        List<string> lines = new();
        foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
        File.WriteAllLines(path, lines);
    }
}
