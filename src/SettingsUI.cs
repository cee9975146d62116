/*
 * Each handler stores its value in SettingsManager's statics, fires the matching change event (or
 * Localization.Set for language), and then saves.
 */
using UnityEngine;

/// <summary>
/// Настройки в меню паузы
/// </summary>
public class SettingsUI : MonoBehaviour
{
    public void OnMouseSensChanged(float value)
    {
        SettingsManager.tMouseSens = value;
        SettingsManager.mouseSensChange.Invoke();
        SettingsManager.instance.SaveSettings();
    }

    public void OnMainVolumeChanged(float value)
    {
        // Cast to int by truncation, e.g. 7.9 stores 7; music volume does the same.
        SettingsManager.tMainVol = (int)value;
        SettingsManager.volumeChange.Invoke();
        SettingsManager.instance.SaveSettings();
    }

    public void OnMusicVolumeChanged(float value)
    {
        SettingsManager.tMusicVol = (int)value;
        SettingsManager.volumeChange.Invoke();
        SettingsManager.instance.SaveSettings();
    }

    public void OnLangChanged(int id)
    {
        SettingsManager.lang = id;
        Localization.Set(id);
        SettingsManager.instance.SaveSettings();
    }
}
