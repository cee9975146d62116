/*
 * Pausing sets InPause, turns input off and stops time with timeScale 0; unpausing reverses all
 * three.
 */
using UnityEngine;

/// <summary>
/// Ввод и пауза
/// </summary>
public static class GameConf
{
    public static bool InputActive = true;
    public static bool InPause;

    public static void SetPause(bool pause)
    {
        InPause = pause;
        InputActive = !pause;
        Time.timeScale = pause ? 0f : 1f;
    }
}
