/*
 * Runs the game as a text console. Main builds the scene once, then sends each input line through
 * Run and prints the result. Run either advances the engine by some frames while keys or mouse
 * motion are held in the static Input state, or calls a pause-menu handler. It then returns
 * Screen, a text dump of the visible labels, the player, the game state, the world and the sounds
 * played since the previous dump.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the scene, reads typed commands, runs the frames, prints the screen
public static class Program
{
    /// <summary>
    /// Built once by Main; Run and Screen read the player and the settings handler from it.
    /// </summary>
    public static Scene scene;

    public static void Main()
    {
        scene = Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
    }

    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first becomes a KeyCode; a word that is no defined key name becomes
        // -1, which blocks the frame command below and is dropped by the mouse command.
        KeyCode[] keys = w.Skip(1).Select(k => Enum.TryParse(k, out KeyCode key) && Enum.IsDefined(key) ? key : (KeyCode)(-1)).ToArray();
        float v = 0f, dy = 0f;
        bool value = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        // A non-negative count runs that many frames with the listed keys held, e.g. "30 W
        // LeftShift"; "mouse 5 -2 10" moves the mouse by 5 and -2 on each of 10 frames. Setting
        // values are range-checked here, before SettingsUI gets them.
        if (w.Length > 0 && int.TryParse(w[0], out int n) && n >= 0 && !keys.Contains((KeyCode)(-1))) Frames(n, keys, 0f, 0f);
        else if (w.Length == 4 && w[0] == "mouse" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v)
            && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dy) && int.TryParse(w[3], out n) && n >= 0) Frames(n, keys.Take(0), v, dy);
        else if (line.Trim() == "resume") MainGameLogic.instance.UnPause();
        else if (value && w[0] == "sens" && v >= 0f && v <= 1f) scene.settings.OnMouseSensChanged(v);
        else if (value && w[0] == "volume" && v >= 0f && v <= 10f) scene.settings.OnMainVolumeChanged(v);
        else if (value && w[0] == "music" && v >= 0f && v <= 10f) scene.settings.OnMusicVolumeChanged(v);
        else if (value && w[0] == "lang" && (v == 0f || v == 1f)) scene.settings.OnLangChanged((int)v);
        else return "unknown command: " + line;
        // Every accepted command, resume and settings included, ends with a fresh screen.
        return Screen();
    }

    private static void Frames(int n, IEnumerable<KeyCode> keys, float mouseX, float mouseY)
    {
        // The keys count as held for all n frames and as newly pressed on the first.
        Input.held.UnionWith(keys);
        Input.down.UnionWith(keys);
        Input.mouseX = mouseX;
        Input.mouseY = mouseY;
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
            // Only the first frame sees the keys as just pressed; later frames see them only held.
            Input.down.Clear();
        }
        // Nothing stays held after the run, so the next command starts with no input.
        Input.held.Clear();
        Input.down.Clear();
        Input.mouseX = Input.mouseY = 0f;
    }

    public static string Screen()
    {
        List<GameObject> shown = Engine.objects.Where(go => go.activeInHierarchy).ToList();
        IEnumerable<string> texts = shown.Where(go => go.GetComponent<Text>() != null).Select(go => go.name + ": " + go.GetComponent<Text>().text + "\n");
        NewPlayerController player = scene.player.GetComponent<NewPlayerController>();
        // localEulerAngles come back in 0 to 360, so 350 is shown below as -10.0.
        float pitch = player.Head.localEulerAngles.x;
        // Counts plays per clip name, e.g. played ["pain", "pain", "jump"] gives " pain x2 jump
        // x1". The list is then emptied, so each screen shows only the sounds since the previous
        // one.
        string sounds = string.Concat(AudioSource.played.Distinct().Select(clip => " " + clip + " x" + AudioSource.played.Count(c => c == clip)));
        AudioSource.played.Clear();
        return string.Concat(texts) + FormattableString.Invariant($"""
            player: pos {player.transform.position} yaw {player.transform.eulerAngles.y:F1} pitch {(pitch > 180f ? pitch - 360f : pitch):F1} {(player.Grounded ? "grounded" : "airborne")}
            state: {(GameConf.InPause ? "paused" : "playing")}, cursor {Cursor.lockState} {(Cursor.visible ? "visible" : "hidden")}, blood {scene.player.GetComponent<DamageIndicator>().bloodEffect.color.a:F2}, volume {AudioListener.volume:F2}, sensitivity {player.cameraController.Sensitivity:F2}, gun {player.Weapons.ActiveSlot}
            world: ponies {shown.Count(go => go.GetComponent<Enemy>() != null)}, bullets {shown.Count(go => go.GetComponent<Bullet>() != null)}, pickups [{string.Join(", ", shown.Where(go => go.GetComponent<PickUp>() != null).Select(go => go.GetComponent<PickUp>().pickUp))}]
            sounds:{sounds}
            """);
    }
}
