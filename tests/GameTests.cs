/*
 * xUnit tests that drive the game through Program.Run and check the screen text it returns along
 * with component state. As used here, a command is a frame count followed by held keys, or a word
 * such as mouse, sens, volume, lang or resume. Each test begins with Start, which points
 * PlayerPrefs at this test's temp file, builds a new scene, runs one frame and switches the enemy
 * spawner off unless asked. Saved settings carry only across the Start calls within one test,
 * because Dispose deletes the file afterwards.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : System.IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own random prefs file.
    /// </summary>
    private readonly string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose() { File.Delete(prefs); }

    private Scene Start(bool firstRun = false, bool spawn = false)
    {
        PlayerPrefs.path = prefs;
        MainGameLogic.firstRun = firstRun;
        Program.scene = Scene.Build();
        Run("1");
        // The spawner stays off by default, so the only ponies are the ones a test places.
        EnemySpawner.instance.enabled = spawn;
        return Program.scene;
    }

    private static string Run(string command) { return Program.Run(command); }
    private static T Player<T>() where T : Component { return Program.scene.player.GetComponent<T>(); }
    private static Weapon Gun(int slot) { return Player<WeaponsController>().weaponList[slot].weapon; }
    /// <summary>
    /// The timer field is private, so reflection writes it on the live MainGameLogic to jump to a
    /// late moment or the last moment of the round.
    /// </summary>
    private static void SetTimer(float seconds) { typeof(MainGameLogic).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MainGameLogic.instance, seconds); }

    private static GameObject Pony(float x, float z) { return Object.Instantiate(Program.scene.ponyPrefab, new Vector3(x, 0f, z), Quaternion.identity); }

    private static GameObject Pickup(PickUp.PickupType type)
    {
        GameObject pickup = Object.Instantiate(Program.scene.pickupPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        // Init takes the pickup type as an int, so the enum is cast.
        pickup.GetComponent<PickUp>().Init((int)type);
        return pickup;
    }

    [Fact]
    public void FirstStartShowsTheKeysPausedAndEscapeStartsTheRound()
    {
        Start(firstRun: true);
        // On a first run the key help shows and the game stays paused until Escape.
        Assert.Matches("Keys: W A S D(.|\n)*state: paused, cursor None visible", Run("1"));
        Run("1 Escape");
        string screen = Run("50 W");
        // 50 frames of 0.02 s add one second, so the timer reads 09:59. The starting pistol holds
        // 12 rounds with an endless reserve, and the cursor is locked and hidden.
        Assert.Matches("^Timer: 09:59(.|\n)*Stats: Kills: 0, Score: 0\nHP: 100\nAmmo: 12\nAmmoReserve: ∞\nGun0: > Pistol 12/∞\nplayer(.|\n)*playing, cursor Locked hidden", screen);
        Assert.True(Player<Transform>().position.z > 1f);
        Assert.Equal("unknown command: fly", Run("fly"));
    }

    [Fact]
    public void MouseTurnsTheViewWithPitchClampedAndYawWrapped()
    {
        Start();
        // A large downward mouse move stops at the pitch clamp of -79 degrees.
        Assert.Contains("pitch -79.0", Run("mouse 0 10 50"));
        Run("mouse -2 0 10");
        // Turning left wraps yaw into the range 270 to 360 instead of going negative.
        Assert.InRange(Player<Transform>().eulerAngles.y, 270f, 359.9f);
    }

    [Fact]
    public void MovingFollowsTheViewRunsFasterAndHovers()
    {
        Start();
        // A yaw of 90 points the view along +x, so W should move the player along x while z stays
        // near 0.
        Player<NewPlayerController>().cameraController.rotationX = 90f;
        Run("50 W");
        Vector3 walked = Player<Transform>().position;
        Assert.True(walked.x > 1f && System.Math.Abs(walked.z) < 0.1f);
        Assert.InRange(walked.y, 0.9f, 1.1f);
        Start();
        Run("50 W LeftShift");
        // After a fresh Start the view faces +z again, and running must cover more than 1.5 times
        // the distance walked.
        Assert.True(Player<Transform>().position.z > 1.5f * walked.x);
    }

    [Fact]
    public void StepsSoundByTheGroundAndWalkingOntoTheLowerDirtFallsAndLands()
    {
        Start();
        // 240 frames of running stay on concrete with no landing. The next 60 frames reach the
        // lower dirt, giving one jump and one land before the dirt steps.
        string screen = Run("240 W LeftShift");
        Assert.Contains("step_concrete", screen);
        Assert.DoesNotContain("land", screen);
        Assert.Matches("jump x1.*land x1.*step_dirt", Run("60 W"));
    }

    [Fact]
    public void PistolFiresOnceAClickAndHeadshotsKillForScore()
    {
        Start();
        GameObject pony = Pony(0f, 10f);
        // Holding Mouse0 for 30 frames still fires only once, which leaves 11 rounds and the pony
        // at 25 hp.
        Assert.Matches("Ammo: 11(.|\n)*Gun0: > Pistol 11/∞(.|\n)*pistol_fire x1\n", Run("30 Mouse0") + "\n");
        Assert.Equal(25f, pony.GetComponent<HS>().hp);
        // A second click after the release kills the pony for a score of 120 and counts one
        // headshot.
        Assert.Contains("Stats: Kills: 1, Score: 120", Run("1 Mouse0") + Run("30"));
        Assert.Equal(1, MainGameLogic.instance.killHeadshotCount);

        // A kill while the player is off the ground counts as a kill in flight, and the score goes
        // from 120 to 175.
        Player<NewPlayerController>().Grounded = false;
        Pony(5f, 10f).GetComponent<HS>().GiveDamage(50f);
        Assert.Contains("Stats: Kills: 2, Score: 175", Run("1"));
        Assert.Equal(1, MainGameLogic.instance.killInFlyCount);
    }

    [Fact]
    public void SmgFiresWhileHeldAndShotgunFiresPellets()
    {
        Start();
        Player<WeaponsController>().AddWeapon(1);
        Run("30");
        // The SMG needs 30 frames to switch in. Holding fire for 25 frames then takes its clip
        // from 30 down to 25.
        Assert.Contains("Ammo: 25", Run("25 Mouse0"));
        Player<WeaponsController>().AddWeapon(2);
        Run("200");
        // One shotgun click spends a single shell, from 6 down to 5, and fires 8 bullets.
        Assert.Matches("Ammo: 5(.|\n)*bullets 8", Run("1 Mouse0"));
    }

    [Fact]
    public void ReloadTakesTheClipFromTheReserveAndThePistolNeverRunsOut()
    {
        Start();
        Gun(0).bulletsLeft = 0;
        Run("1 Mouse0");
        // Clicking an empty pistol reloads it back to 12, and its reserve stays endless.
        Assert.Contains("Ammo: 12\nAmmoReserve: ∞", Run("80"));
        Player<WeaponsController>().AddWeapon(1);
        Run("30");
        Gun(1).bulletsLeft = 10;
        Run("1 R");
        // With 10 rounds in the clip, a reload takes 20 from the reserve, so the clip reads 30 and
        // the reserve +40.
        Assert.Contains("Ammo: 30\nAmmoReserve: +40", Run("120"));
        Gun(1).bulletsLeft = 10;
        Gun(1).bulletsReserve = 5;
        Run("1 R");
        // With only 5 in reserve, the reload adds just those 5, giving 15 and +0.
        Assert.Contains("Ammo: 15\nAmmoReserve: +0", Run("120"));
        Gun(1).bulletsReserve = 60;
        Run("1 R");
        Pickup(PickUp.PickupType.sg);
        // A shotgun pickup during the SMG reload still hands over the shotgun at 6/12, with both
        // sounds played once.
        Assert.Matches("Gun2: > Shotgun 6/12(.|\n)*sounds: pickup_gun x1 gun_take x1\n", Run("150") + "\n");
    }

    [Fact]
    public void ShotgunReloadSpendsItsReserveShellByShell()
    {
        Start();
        Player<WeaponsController>().AddWeapon(2);
        Run("30");
        Gun(2).bulletsLeft = 2;
        Gun(2).bulletsReserve = 3;
        Run("1 R");
        // With 2 loaded and 3 in reserve, three shells go in one at a time, each with its own
        // sound, ending at 5 and +0.
        Assert.Matches("Ammo: 5\nAmmoReserve: \\+0(.|\n)*shotgun_shell x3", Run("150"));
    }

    [Fact]
    public void OnlyOwnedGunsAreTakenAndTheGunGoesDownAndUp()
    {
        Start();
        // Alpha2 does nothing while only the pistol is owned.
        Assert.Contains("gun 0", Run("30 Alpha2"));
        Player<WeaponsController>().AddWeapon(2);
        Assert.Contains("gun 2", Run("30"));
        Transform holder = Player<WeaponsController>().weaponAnimations.transform;
        Run("5 Alpha1");
        // Midway through the switch the holder is lowered below -0.5. It is back above -0.35 once
        // the switch is done.
        Assert.True(holder.localPosition.y < -0.5f);
        Assert.Contains("Gun0: > Pistol 12/∞\nGun2: Shotgun 6/12", Run("30"));
        Assert.True(holder.localPosition.y > -0.35f);
    }

    [Fact]
    public void SpawnerKeepsPoniesAliveThatComeAndHurtThePlayer()
    {
        Start(spawn: true);
        // With the spawner on, three ponies are kept alive and they hurt the player within 500
        // more frames. With 361 s left on the timer, the count rises to 5.
        Assert.Contains("ponies 3", Run("200"));
        Assert.DoesNotContain("HP: 100", Run("500"));
        SetTimer(361f);
        Assert.Contains("ponies 5", Run("200"));
    }

    [Fact]
    public void DeadPoniesDropByStageAndByWhatIsInTheWorld()
    {
        Start();
        PickupDrop drop = Program.scene.ponyPrefab.GetComponent<PickupDrop>();
        // The configs are changed on the prefab before any pony is instantiated, so every copy
        // carries these chances. Stage 0 drops nothing and stage 1 drops sg. The next drop is
        // sgAmmo while the sg pickup still lies in the world.
        foreach (PickupDrop.PickupSpawnConfig config in drop.pickUps) config.dropChance = 1f;
        drop.pickUps[4].Enabled = false;
        Pony(0f, 10f).GetComponent<HS>().GiveDamage(50f);
        Assert.Contains("pickups []", Run("1"));
        MainGameLogic.instance.curStage = 1;
        Pony(0f, 10f).GetComponent<HS>().GiveDamage(50f);
        Assert.Contains("pickups [sg]", Run("1"));
        Pony(0f, 10f).GetComponent<HS>().GiveDamage(50f);
        Assert.Contains("pickups [sg, sgAmmo]", Run("1"));
    }

    [Fact]
    public void PickupsGiveGunsAmmoForOwnedGunsAndHealthWhenHurt()
    {
        Start();
        Pickup(PickUp.PickupType.sg);
        Assert.Contains("pickup_gun x1", Run("30"));
        Assert.Contains("Gun2: > Shotgun", Run("1"));
        Pickup(PickUp.PickupType.sgAmmo);
        Run("1");
        // Shotgun ammo raises the reserve from 12 to at least 22.
        Assert.True(Gun(2).bulletsReserve >= 22);
        Pickup(PickUp.PickupType.smgAmmo);
        Pickup(PickUp.PickupType.medkit);
        // SMG ammo and a medkit stay unclaimed while no SMG is owned and health is full. They are
        // gone after 500 frames.
        Assert.Contains("pickups [smgAmmo, medkit]", Run("1"));
        Assert.Contains("pickups []", Run("500"));
        Player<HS>().GiveDamage(30f);
        Pickup(PickUp.PickupType.medkit);
        // At 70 HP a medkit brings health to 85.
        Assert.Contains("HP: 85", Run("1"));
    }

    [Fact]
    public void DamageHurtsHealthComesBackAndKKillsThePlayer()
    {
        Start();
        Player<HS>().GiveDamage(30f);
        Assert.Matches("HP: 70(.|\n)*pain x1", Run("1"));
        // Blood shows after the hit and fades within 600 frames, while health regenerates above
        // 70.
        Assert.True(Player<DamageIndicator>().bloodEffect.color.a > 0f);
        Run("600");
        Assert.True(Player<DamageIndicator>().bloodEffect.color.a < 0.01f);
        Assert.True(Player<HS>().hp > 70f);
        Assert.Contains("Result: You died", Run("1 K"));
        Assert.False(GameConf.InputActive);
        // K kills the player. Input stops, and the camera is reparented to the death object.
        Assert.Equal(Player<NewPlayerController>().deathRepObject.transform, Player<NewPlayerController>().camTr.parent);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeContinues()
    {
        Start();
        string screen = Run("1 Escape");
        Assert.Matches("^Paused: resume(.|\n)*state: paused, cursor None visible", screen);
        // Escape sets timeScale to 0, opens the pause menu and frees the cursor. A second Escape
        // or the resume command continues the game.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("state: playing, cursor Locked hidden", Run("1 Escape"));
        Run("1 Escape");
        Assert.Contains("Timer:", Run("resume"));
        Assert.False(GameConf.InPause);
    }

    [Fact]
    public void TimeUpEndsTheRoundWithTheStatistics()
    {
        Start();
        SetTimer(0.1f);
        // With 0.1 s left, 10 frames (0.2 s) end the round. The full ten minutes show in the
        // result with a score of 60000 and no kills.
        Assert.Matches("^Result: Time is up\nKills: Kills: 0\nHeadshots: Headshots: 0\nKillsInFly: Kills in flight: 0\nTime: Time: 10m 0s\nScore: Score: 60000(.|\n)*state: paused", Run("10"));
    }

    [Fact]
    public void SettingsApplyAreSavedAndComeBackOnTheNextStart()
    {
        Start();
        Run("mouse 1 0 10");
        float slowYaw = Player<Transform>().eulerAngles.y;
        CameraController oldCamera = Player<NewPlayerController>().cameraController;
        UnityEngine.UI.Text oldStats = MainGameLogic.instance.shortStats;
        Start();
        Run("sens 1");
        Assert.Contains("volume 0.30", Run("volume 3"));
        Assert.Contains("Stats: Убийства: 0, Очки: 0", Run("lang 1"));
        // The old scene's stats text stays in English, so only the live scene is relabeled.
        Assert.Equal("Kills: 0, Score: 0", oldStats.text);
        // The old camera keeps its lower sensitivity, below the 15 that was just set.
        Assert.True(oldCamera.Sensitivity < 15f);
        Run("mouse 1 0 10");
        Assert.True(Player<Transform>().eulerAngles.y > slowYaw);
        // The third Start reads the saved file, so the language, volume 0.30 and sensitivity 15
        // all come back.
        Start();
        Assert.Contains("Stats: Убийства: 0, Очки: 0", Run("1"));
        Assert.Contains("volume 0.30, sensitivity 15.00", Run("1"));
        Assert.Contains("Result: Вы погибли", Run("1 K"));
    }
}
