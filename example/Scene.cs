/*
 * Builds the whole game world in code: ground boxes, a canvas with HUD, pause menu, key help and
 * end panel, inactive templates for bullet, pickup and pony, the player with its scripts and three
 * guns, and the game logic and enemy spawner. Build resets the engine first and returns a Scene
 * holding the player, the two prefabs and the settings handler that the console drives. Scripts
 * are wired by setting their public fields directly, as the inspector would. Make, Label and Box
 * are the small builders used throughout, and Gun makes one weapon with its crosshair.
 */
using UnityEngine;
using UnityEngine.UI;

// What Unity's scene file would hold: the objects, the scripts wired as in the inspector, the designer's values
public class Scene
{
    /// <summary>
    /// Layer numbers used for the player and for pony bodies and heads; the masks below clear their
    /// bits.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9;

    public GameObject player, ponyPrefab, pickupPrefab;
    public SettingsUI settings;

    public static Scene Build()
    {
        // Called before any object is made.
        Engine.Reset();
        Scene scene = new Scene();

        // Ground: concrete around the start, dirt a metre lower beyond z = 30
        Box(Make("Concrete", null, new Vector3(0f, -0.5f, -10f), "Concrete"), Vector3.zero, new Vector3(100f, 1f, 80f), false);
        // Both slabs span x -50 to 50; concrete covers z -50 to 30 with its top at y 0, dirt
        // covers z 30 to 130 with its top at y -1.
        Box(Make("Dirt", null, new Vector3(0f, -1.5f, 80f), "Dirt"), Vector3.zero, new Vector3(100f, 1f, 100f), false);
        Make("SettingsManager", null, Vector3.zero).AddComponent<SettingsManager>();

        // UI: HUD, pause menu, key instructions, end panel
        GameObject canvas = Make("Canvas", null, Vector3.zero);
        GameObject hud = Make("HUD", canvas, Vector3.zero);
        Text timer = Label("Timer", hud, "10:00:00"), stats = Label("Stats", hud, ""), hp = Label("HP", hud, "100");
        Text ammo = Label("Ammo", hud, ""), ammoReserve = Label("AmmoReserve", hud, "");
        GunListUI gunList = Make("GunList", hud, Vector3.zero).AddComponent<GunListUI>();
        // Three labels, one per weapon slot, in the same order as weaponList and names below; only
        // Gun0 starts shown, and GunListUI.Active reveals the others.
        gunList.guns = new[] { Label("Gun0", gunList.gameObject, ""), Label("Gun1", gunList.gameObject, ""), Label("Gun2", gunList.gameObject, "") };
        gunList.guns[1].gameObject.SetActive(false);
        gunList.guns[2].gameObject.SetActive(false);
        gunList.names = new[] { "Pistol", "SMG", "Shotgun" };
        Image blood = Make("Blood", hud, Vector3.zero).AddComponent<Image>();
        GameObject menu = Make("Menu", canvas, Vector3.zero);
        Label("Paused", menu, "resume | sens 0-1 | volume 0-10 | music 0-10 | lang 0/1");
        // The console calls these handlers directly, so they work even while the menu object is
        // inactive.
        scene.settings = menu.AddComponent<SettingsUI>();
        menu.SetActive(false);
        // Hidden at the start.
        GameObject keys = Label("Keys", canvas, "W A S D move, LeftShift run, Mouse0 fire, R reload, 1 2 3 guns, K die, Escape start/pause").gameObject;
        keys.SetActive(false);
        // Put on the canvas, which stays active, while its panel stays hidden until DrawStatistics
        // turns it on.
        FinalStatsUI final = canvas.AddComponent<FinalStatsUI>();
        final.panel = Make("EndPanel", canvas, Vector3.zero);
        final.title = Label("Result", final.panel, "");
        final.kills = Label("Kills", final.panel, "");
        final.headshots = Label("Headshots", final.panel, "");
        final.killsInFly = Label("KillsInFly", final.panel, "");
        final.time = Label("Time", final.panel, "");
        final.score = Label("Score", final.panel, "");
        final.panel.SetActive(false);

        // Prefabs (inactive templates); every sound is a named placeholder clip with a length
        GameObject bullet = Make("Bullet", null, Vector3.zero);
        bullet.AddComponent<Bullet>();
        bullet.SetActive(false);

        GameObject pickup = scene.pickupPrefab = Make("Pickup", null, Vector3.zero);
        // Trigger box 2 tall, centred 1 up, so it sits on the ground at the object's position.
        Box(pickup, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
        pickup.AddComponent<PickUp>().puckUpSounds = new[] { new AudioClip("pickup_gun", 0.5f), new AudioClip("pickup_ammo", 0.5f), new AudioClip("pickup_medkit", 0.5f) };
        GameObject models = Make("Model", pickup, Vector3.zero);
        // Five model children, all hidden, in the same count as the five drop configs below.
        foreach (string model in new[] { "smg", "shotgun", "smgAmmo", "sgAmmo", "medkit" }) Make(model, models, Vector3.zero).SetActive(false);
        pickup.SetActive(false);

        GameObject pony = scene.ponyPrefab = Make("Pony", null, Vector3.zero);
        pony.layer = EnemyLayer;
        Box(pony, new Vector3(0f, 0.6f, 0f), new Vector3(0.8f, 1.2f, 1.2f), false);
        // 50 equals two hits of the pistol's 25 damage.
        pony.AddComponent<HS>().hp = 50f;
        pony.AddComponent<Enemy>();
        PickupDrop drop = pony.AddComponent<PickupDrop>();
        drop.prefab = pickup;
        drop.pickUps = new PickupDrop.PickupSpawnConfig[5];
        // Every config has a 0.25 chance, but only id 4 is enabled.
        for (int i = 0; i < 5; i++) drop.pickUps[i] = new PickupDrop.PickupSpawnConfig { id = i, dropChance = 0.25f, Enabled = i == 4 };
        // The "Head" tag is what Bullet checks to flag a headshot; the head box spans about y 1.15
        // to 1.65, above the body box, whose top is at 1.2.
        GameObject ponyHead = Make("Head", pony, new Vector3(0f, 1.4f, 0.6f), "Head");
        ponyHead.layer = EnemyLayer;
        Box(ponyHead, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), false);
        pony.SetActive(false);

        // Player: hovering body, head with camera and guns, death view
        GameObject player = scene.player = Make("Player", null, new Vector3(0f, 1f, 0f), "Player");
        player.layer = PlayerLayer;
        GameObject head = Make("Head", player, new Vector3(0f, 0.6f, 0f));
        CameraController cameraController = Make("Camera", head, Vector3.zero).AddComponent<CameraController>();
        WeapAnim holder = Make("WeaponHolder", head, new Vector3(0.3f, -0.3f, 0.4f)).AddComponent<WeapAnim>();
        GameObject death = Make("DeathView", player, new Vector3(0f, -0.8f, 0f));
        death.SetActive(false);
        player.AddComponent<HS>().regen = true;
        player.AddComponent<Rigidbody>().freezeRotation = true;
        Box(player, Vector3.zero, new Vector3(1f, 2f, 1f), false);

        NewPlayerController controller = player.AddComponent<NewPlayerController>();
        controller.cameraController = cameraController;
        controller.Head = head.transform;
        controller.camTr = cameraController.transform;
        controller.floatingForce = 20f;
        controller._h = 2.5f;
        // Every layer except 8 and 9: bits 256 and 512 are cleared, so player and pony colliders
        // are left out of this mask.
        controller.groundLayers = ~(1 << PlayerLayer | 1 << EnemyLayer);
        controller.moveSpeed = 0.6f;
        controller.runSpeed = 1.2f;
        // Starts on the ground.
        controller.Grounded = true;
        controller.painAudio = new[] { new AudioClip("pain", 0.5f) };
        controller.hptext = hp;
        controller.deathRepObject = death;

        WeaponsController weapons = player.AddComponent<WeaponsController>();
        weapons.weaponAnimations = holder;
        weapons.playerController = controller;
        weapons.gunsHUD = gunList;
        weapons.ammocurbullets_text = ammo;
        weapons.ammoReserve_text = ammoReserve;
        // Leaves out only the player layer, so pony bodies and heads stay in this mask.
        weapons.lookable = ~(1 << PlayerLayer);
        weapons.wepAS = player.AddComponent<AudioSource>();
        weapons.m_camera = cameraController.transform;
        // Arguments after the type: clip size, reserve, bullets per shot, damage, fire rate, min
        // and max spread; e.g. a full shotgun shot is 8 × 12 = 96 damage.
        weapons.weaponList = new[]
        {
            Gun(holder, hud, bullet, "pistol", WeaponType.pistol, 12, 0, 1, 25f, 0.2f, 1f, 6f),
            Gun(holder, hud, bullet, "smg", WeaponType.auto, 30, 60, 1, 15f, 0.1f, 2f, 10f),
            Gun(holder, hud, bullet, "shotgun", WeaponType.shotgun, 6, 12, 8, 12f, 0.8f, 40f, 60f),
        };
        // Only slot 0 starts owned and shown, with its crosshair; the pistol has no reserve and
        // relies on InfiniteAmmo instead.
        weapons.ActiveSlot = 0;
        weapons.weaponList[0].exist = weapons.weaponList[0].weapon.InfiniteAmmo = true;
        weapons.weaponList[0].weapon.gameObject.SetActive(true);
        weapons.weaponList[0].crosshair.SetActive(true);

        FootSteps footSteps = player.AddComponent<FootSteps>();
        footSteps._PlC = controller;
        footSteps.m_JumpSound = new AudioClip("jump", 0.4f);
        footSteps.m_LandSound = new AudioClip("land", 0.4f);
        footSteps.m_defaultSounds = new[] { new AudioClip("step_default", 0.3f) };
        footSteps.m_concreteSounds = new[] { new AudioClip("step_concrete1", 0.3f), new AudioClip("step_concrete2", 0.3f) };
        footSteps.m_dirtSounds = new[] { new AudioClip("step_dirt1", 0.3f), new AudioClip("step_dirt2", 0.3f) };
        // The wood and metal lists share one empty array.
        footSteps.m_woodSounds = footSteps.m_metallSounds = new AudioClip[0];
        player.AddComponent<DamageIndicator>().bloodEffect = blood;

        // Game logic, and the spawner with its points ahead of the player
        MainGameLogic logic = Make("MainGameLogic", null, Vector3.zero).AddComponent<MainGameLogic>();
        logic.timerText = timer;
        logic.shortStats = stats;
        logic.UI = menu;
        logic.HUD = hud;
        logic.keyInstructions = keys;
        EnemySpawner spawner = Make("EnemySpawner", null, Vector3.zero).AddComponent<EnemySpawner>();
        spawner.ponyPrefab = pony;
        // All three points lie on the concrete (z 20 and 25, below 30), 20 to 25 ahead of the
        // player.
        spawner.spawnPoints = new[] { Make("Spawn0", null, new Vector3(-8f, 0f, 20f)).transform, Make("Spawn1", null, new Vector3(0f, 0f, 25f)).transform, Make("Spawn2", null, new Vector3(8f, 0f, 20f)).transform };
        return scene;
    }

    /// <summary>
    /// Builds one inactive weapon under the holder with its muzzle light, particles and sounds,
    /// plus a hidden crosshair under the HUD, and returns them paired as one slot.
    /// </summary>
    private static WeaponsController.WeaponSlot Gun(WeapAnim holder, GameObject hud, GameObject bullet, string name, WeaponType type,
        int clip, int reserve, int perShot, float damage, float fireRate, float minSpread, float maxSpread)
    {
        Weapon gun = Make(name, holder.gameObject, Vector3.zero).AddComponent<Weapon>();
        gun.m_WeaponType = type;
        gun.bulletsPerClip = gun.bulletsLeft = clip;
        gun.bulletsReserve = reserve;
        gun.bulletsPerShot = perShot;
        gun.damage = damage;
        gun.fireRate = fireRate;
        gun.spread.minSpread = minSpread;
        gun.spread.maxSpread = maxSpread;
        gun.bullet = bullet;
        gun.lightFlash = Make("Muzzle", gun.gameObject, new Vector3(0f, 0.05f, 0.3f)).AddComponent<Light>();
        gun.shot_particles = new[] { gun.lightFlash.gameObject.AddComponent<ParticleSystem>() };
        gun.FireSound = new[] { new AudioClip(name + "_fire", 0.3f) };
        // The shotgun gets two reload clips; every other gun gets one clip named after the gun.
        gun.ReloadSound = type == WeaponType.shotgun ? new[] { new AudioClip("shotgun_shell", 0.4f), new AudioClip("shotgun_pump", 0.5f) } : new[] { new AudioClip(name + "_reload", 1f) };
        gun.TakeSound = new[] { new AudioClip("gun_take", 0.3f) };
        gun.gameObject.SetActive(false);
        GameObject crosshair = Make("Crosshair_" + name, hud, Vector3.zero);
        crosshair.SetActive(false);
        return new WeaponsController.WeaponSlot { weapon = gun, crosshair = crosshair };
    }

    /// <summary>
    /// The position is set after parenting, so it is relative to the parent, or in world space when
    /// there is no parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, Vector3 localPosition, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Make(name, parent, Vector3.zero).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        Collider box = go.AddComponent<Collider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }
}
