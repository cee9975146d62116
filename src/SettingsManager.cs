/*
 * Loads language, main volume, music volume and mouse sensitivity from PlayerPrefs into static
 * fields, applies language and volume, and saves them back on request. The static UnityEvents let
 * other scripts react to changes. For example, CameraController listens to mouseSensChange and
 * invokes it itself in Start, because loading does not fire it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Менеджер настроек, управляет громкостью, чувствительностью мыши, загружет/выгружает настройки
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public static UnityEvent volumeChange = new UnityEvent();
    public static UnityEvent mouseSensChange = new UnityEvent();
    public static UnityEvent settingsLoaded = new UnityEvent();

    public int defaultLang;

    public int defaultMainVol = 7;
    public static int tMainVol;

    public int defaultMusicVol = 1;
    public static int tMusicVol;

    public float defaultMouseSens = 0.2f;
    public static float tMouseSens;

    public int defaultQuality = 2;
    public static int lang;
    private UnityAction applyVolume;

    private void Awake()
    {
        instance = this;
        Localization.Init();
        // The default volume of 7 gives an AudioListener volume of 0.7.
        volumeChange.AddListener(applyVolume = () => { AudioListener.volume = tMainVol / 10f; });
        LoadSettings();
    }

    private void OnDestroy()
    {
        volumeChange.RemoveListener(applyVolume);
    }

    // Сохранить
    public void SaveSettings()
    {
        PlayerPrefs.SetInt("lang", lang);
        PlayerPrefs.SetInt("mainVol", tMainVol);
        PlayerPrefs.SetInt("musicVol", tMusicVol);
        PlayerPrefs.SetFloat("mouseSens", tMouseSens);
        PlayerPrefs.Save();
    }

    // Загрузить и применить
    public void LoadSettings()
    {
        // Each key falls back to its Inspector default when it has never been saved.
        lang = PlayerPrefs.GetInt("lang", defaultLang);
        tMainVol = PlayerPrefs.GetInt("mainVol", defaultMainVol);
        tMusicVol = PlayerPrefs.GetInt("musicVol", defaultMusicVol);
        tMouseSens = PlayerPrefs.GetFloat("mouseSens", defaultMouseSens);

        Localization.Set(lang);
        // Language is set before the events fire, so volumeChange and settingsLoaded listeners see
        // the final values.
        volumeChange.Invoke();
        settingsLoaded.Invoke();
    }
}
