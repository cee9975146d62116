/*
 * Runs one timed round: a 600-second countdown on screen, stages keyed to the remaining whole
 * minutes, kill and score tallies, an Escape pause toggle and cursor locking. The round ends when
 * the timer reaches zero or when EndGame(false) is called on the player's death. EndGame then
 * passes the totals to the final statistics screen. Other scripts reach this class through the
 * static instance set in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainGameLogic : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene reloads; the key instructions and the first pause
    /// appear only on the first round of a session.
    /// </summary>
    public static bool firstRun = true;

    public static MainGameLogic instance;

    public Text timerText;
    public Text shortStats;
    public GameObject UI;
    public GameObject HUD;
    public GameObject keyInstructions;

    private float timer = 600f;
    private int stage1 = 8;
    private int stage2 = 6;
    private int stage3 = 5;
    private int stage4 = 3;

    private bool gameEnded;

    public int killCount;
    public int killHeadshotCount;
    public int killInFlyCount;
    public int playerScore;

    public int curStage;
    private UnityAction showShortStats;

    private void Start()
    {
        instance = this;
        // Resets the shared weapon-in-world flags used by PickupDrop, because static fields keep
        // their values across rounds.
        PickupDrop.sgInWorld = PickupDrop.smgInWorld = false;
        Application.targetFrameRate = 100;
        GameConf.InputActive = true;
        if (firstRun)
        {
            keyInstructions.SetActive(true);
            GameConf.SetPause(true);
            firstRun = false;
        }
        else UnPause();

        // The listener rebuilds the kills and score line whenever the language changes, and
        // invoking the event once fills it in right away.
        Localization.OnChangeLoc.AddListener(showShortStats = () => { shortStats.text = string.Format("{0}: {1}, {2}: {3}",
            Localization.GetVal("stat_kills"), killCount, Localization.GetVal("stat_score"), playerScore); });
        Localization.OnChangeLoc.Invoke();
    }

    private void OnDestroy()
    {
        Localization.OnChangeLoc.RemoveListener(showShortStats);
    }

    void Update()
    {
        if (!gameEnded && !GameConf.InPause)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                // Example: a timer of 485.3 gives min 8, sec about 5.3 and mls about 300.
                int min = (int)(timer / 60);
                float sec = timer % 60;
                float mls = (int)((timer * 1000) % 1000);
                timerText.text = string.Format("{0}:{1}:{2}", min.ToString("00."), sec.ToString("00."), mls.ToString("00."));
                // Stages follow the remaining whole minutes: stage 1 starts once less than 9:00 is
                // left (min 8), stage 2 at min 6, stage 3 at min 5 and stage 4 at min 3. The
                // curStage check keeps each stage from re-running every frame.
                if (min == stage1 && curStage != 1) SetStage(1);
                else if (min == stage2 && curStage != 2) SetStage(2);
                else if (min == stage3 && curStage != 3) SetStage(3);
                else if (min == stage4 && curStage != 4) SetStage(4);
            }
            else
            {
                timer = 0;
                timerText.text = "0:0:0";
                EndGame(true);
            }
        }
        //Пауза в игре
        if (Input.GetKeyDown(KeyCode.Escape) && !gameEnded)
        {
            if (keyInstructions.activeSelf) keyInstructions.SetActive(false);
            // The same key closes the instructions and flips pause, switching between the menu UI
            // and the HUD.
            GameConf.SetPause(!GameConf.InPause);
            if (GameConf.InPause)
            {
                UI.SetActive(true);
                HUD.SetActive(false);
            }
            else
            {
                UI.SetActive(false);
                HUD.SetActive(true);
            }
        }
        //Управление курсором
        if (GameConf.InPause || gameEnded) Cursor.lockState = CursorLockMode.None;
        else Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = GameConf.InPause;
    }

    private void SetStage(int stage)
    {
        curStage = stage;
        // Only stages 2 and 4 change the spawner, raising its target count to 5 and then to 10.
        switch (stage)
        {
            case 1:
                break;
            case 2:
                EnemySpawner.instance.targetCountPonys = 5;
                break;
            case 3:
                break;
            case 4:
                EnemySpawner.instance.targetCountPonys = 10;
                break;
        }
    }

    public void onKillEnemy(bool head, bool infly)
    {
        if (head) killHeadshotCount ++;
        if (infly) killInFlyCount++;
        // A headshot kill is worth 120 points and any other kill 55.
        playerScore += (head) ? 120 : 55;
        killCount++;
        shortStats.text = string.Format("{0}: {1}, {2}: {3}", Localization.GetVal("stat_kills"), killCount, Localization.GetVal("stat_score"), playerScore);
    }

    public void EndGame(bool timeEnd)
    {
        gameEnded = true;
        HUD.SetActive(false);
        if (timeEnd) GameConf.SetPause(true);
        // Elapsed seconds also become a survival bonus of 100 points each. Dying with 450 s left
        // gives 150 s, shown as 2 min 30 sec, and adds 15000 points.
        int elapsed = (int)(600f - timer);
        int min = elapsed / 60;
        int sec = elapsed % 60;
        playerScore += (int)((600f - timer) * 100);
        string time = min + Localization.GetVal("min") + " " + sec + Localization.GetVal("sec");
        // The first argument is 0 when time ran out and 1 otherwise.
        FinalStatsUI.instance.DrawStatistics(timeEnd ? 0 : 1, killCount, killHeadshotCount, killInFlyCount, time, playerScore);
    }

    public void UnPause()
    {
        GameConf.SetPause(false);
        UI.SetActive(false);
        HUD.SetActive(true);
    }
}
