/*
 * Plays a clip at a point through a temporary object with its own AudioSource, which is removed
 * after clip.length seconds, e.g. 0.5 s for a pickup sound.
 */
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Проиграть звук в точке
    /// </summary>
    public static void PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Object.Destroy(go, clip.length);
    }
}
