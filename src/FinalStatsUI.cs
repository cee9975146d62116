/*
 * Fills the end panel once the game is over: shows the panel, sets a localized title by result,
 * and writes each stat as "label: value", e.g. "Kills: 7". Localization.Init must have run first,
 * since its table is null before that.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Итоговая статистика
/// </summary>
public class FinalStatsUI : MonoBehaviour
{
    public static FinalStatsUI instance;

    public GameObject panel;
    public Text title;
    public Text kills;
    public Text headshots;
    public Text killsInFly;
    public Text time;
    public Text score;

    private void Awake()
    {
        instance = this;
    }

    /// <param name="result">0 - время вышло, 1 - игрок погиб</param>
    public void DrawStatistics(int result, int killCount, int headshotCount, int killInFlyCount, string timeText, int playerScore)
    {
        panel.SetActive(true);
        // Result 0 gives key result_0 and result 1 gives result_1; any other number has no key,
        // and the dictionary lookup throws.
        title.text = Localization.GetVal("result_" + result);
        kills.text = Localization.GetVal("stat_kills") + ": " + killCount;
        headshots.text = Localization.GetVal("stat_headshots") + ": " + headshotCount;
        killsInFly.text = Localization.GetVal("stat_infly") + ": " + killInFlyCount;
        time.text = Localization.GetVal("stat_time") + ": " + timeText;
        score.text = Localization.GetVal("stat_score") + ": " + playerScore;
    }
}
