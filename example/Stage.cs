/*
 * Builds a playable stage in code. Build sets the layer collision rules, registers projectile,
 * weapon, effect, popup and pickup prefabs by resource path, and adds the managers, a canvas with
 * its UIManager, a ground strip and the player. It returns a Stage holding that player and
 * UIManager. EndScreen reads ui, so it is called on the Stage that Build returned. Enemy, Dummy,
 * Crate and Pickup then place single level objects or make pickup prefabs. Objects that need
 * several fields set are built inactive and switched on once they are wired.
 */
using UnityEngine;

// The host's part: a stage built in code from the game's real classes as a scene would hold them,
// with the project's layer collision matrix. The start and the tests build their scenes with it.
public class Stage
{
    /// <summary>
    /// Layer numbers given to the objects below; GroundLayer also becomes the player's ground mask
    /// as 1 &lt;&lt; 8, which is 256.
    /// </summary>
    public const int GroundLayer = 8, SightLayer = 9, ProjectileLayer = 10, PickupLayer = 11;
    public DestructablePlayerCharacter player;
    public UIManager ui;

    /// <summary>
    /// Makes an object through Host.NewPrefab and registers it under the given path, e.g.
    /// Prefab("Prefabs/Bullet", "Bullet"); callers add their components to the returned object.
    /// </summary>
    public static GameObject Prefab(string path, string name)
    {
        var go = Host.NewPrefab(name);
        Host.RegisterPrefab(path, go);
        return go;
    }

    /// <summary>
    /// Salvage loads each name as a TokenInfo at "Tokens/Token_" plus the name, so Pistol becomes
    /// "Tokens/Token_Pistol", and the list keeps this order.
    /// </summary>
    public static readonly string[] Tokens = { "Pistol", "Assault", "Shotgun", "SMG", "Pulse", "Launcher" };

    // The end screen, the level-up panel and the goals' HUD, as the stage's canvas holds them.
    public UIEndGameSalvage EndScreen()
    {
        // Needs ui, which Build sets, so it runs on the Stage that Build returned.
        var canvas = ui.gameObject;
        Host.Wire(canvas.AddComponent<UIGoalKillCount>());
        Host.Wire(canvas.AddComponent<UIGoalAchievmentPopUp>());
        new GameObject("MenuSound").AddComponent<MenuSoundManager>();
        return Salvage();
    }

    // The salvage screen, on a stage's end and on the store's parts.
    public static UIEndGameSalvage Salvage()
    {
        Host.Wire(new GameObject("LevelUpPanel").AddComponent<UILevelUpPanel>());
        var end = Host.Wire(new GameObject("EndScreen").AddComponent<UIEndGameSalvage>());
        for (int i = 0; i < 4; i++) end.goalItems.Add(Host.Wire(new GameObject("Goal" + i).AddComponent<UIGoalItem>()));
        foreach (var t in Tokens) end.tokens.Add(Resources.Load<TokenInfo>("Tokens/Token_" + t));
        end.item = Prefab("Prefabs/SalvageItem", "SalvageItem");
        Host.Wire(end.item.AddComponent<UISalvageItem>());
        return end;
    }

    public static CanvasFade Fade(string name)
    {
        var fade = Host.Wire(new GameObject(name).AddComponent<CanvasFade>());
        // The group is assigned here, so the fade has it before its first use.
        fade.group = fade.gameObject.AddComponent<CanvasGroup>();
        return fade;
    }

    static GameObject ProjectilePrefab(string name)
    {
        var go = Prefab("Prefabs/" + name, name);
        // Projectiles sit on ProjectileLayer, which Build sets to ignore sight circles and
        // pickups.
        go.layer = ProjectileLayer;
        // Kinematic, so the physics engine does not move it by gravity or contact.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        var bc = go.AddComponent<BoxCollider2D>();
        bc.isTrigger = true; bc.size = new Vector2(0.2f, 0.2f);
        var proj = Host.Wire(go.AddComponent<Projectile>());
        proj.col = bc;
        proj.destructLayer = 1;
        proj.waitTime = 0.5f;
        return go;
    }

    static GameObject WeaponPrefab(string id, GameObject projectile)
    {
        var go = Prefab("Prefabs/" + id, id);
        var w = go.AddComponent<Weapon>();
        w.projectile = projectile;
        // Only ids containing "Knife" become melee; the others keep the Weapon type's default.
        if (id.Contains("Knife")) w.type = Weapon.WeaponType.melee;
        return go;
    }

    public static Stage Build()
    {
        var s = new Stage();
        // From any other scene, the stage's scene is requested first; the build below still goes
        // on within the same call.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Level_0_Stage_1")
            SceneManagerLoad("Level_0_Stage_1");
        // The project's collision matrix: sight circles see bodies only, bullets fly through them.
        Physics2D.IgnoreLayerCollision(SightLayer, SightLayer);
        Physics2D.IgnoreLayerCollision(SightLayer, ProjectileLayer);
        Physics2D.IgnoreLayerCollision(PickupLayer, ProjectileLayer);
        // An existing PlayerInfo, such as one made before the splash, is kept rather than
        // duplicated.
        if (!PlayerInfo.instance) new GameObject("PlayerInfo").AddComponent<PlayerInfo>();

        var bullet = ProjectilePrefab("Bullet");
        var rocket = ProjectilePrefab("Rocket");
        rocket.GetComponent<Projectile>().explosive = true;
        WeaponPrefab("Wep_Pistol_0", bullet);
        WeaponPrefab("Wep_Shotgun_0", bullet);
        WeaponPrefab("Wep_Launcher_0", rocket);
        WeaponPrefab("Wep_Knife_0", null);
        WeaponPrefab("Wep_Grenade_0", null);

        var managers = new GameObject("Managers");
        managers.AddComponent<ObjectPool>();
        managers.AddComponent<GameManager>();
        var effects = Host.Wire(managers.AddComponent<EffectManager>());
        // One FX prefab for each EffectType name, added to the effects list in the order GetNames
        // returns, which is the enum's value order.
        foreach (var type in System.Enum.GetNames(typeof(EffectManager.EffectType)))
        {
            var fx = Prefab("Prefabs/FX_" + type, "FX_" + type);
            fx.AddComponent<ParticleSystem>();
            effects.effects.Add(fx);
        }
        var popups = managers.AddComponent<UICombatText>();
        foreach (var type in System.Enum.GetNames(typeof(UICombatText.PopUpTypes)))
        {
            var popup = Prefab("Prefabs/Popup_" + type, "Popup_" + type);
            // Each popup gets a child Label that holds a Text.
            Host.NewPrefab("Label").AddComponent<UnityEngine.UI.Text>().transform.SetParent(popup.transform);
            popups.popUps.Add(popup);
        }
        var xp = managers.AddComponent<XPManager>();
        xp.xpItem = Pickup<PickUpXP>("XP");
        xp.xpBoosted = Pickup<PickUpXP>("XPBoosted");
        managers.AddComponent<GoalManager>();
        managers.AddComponent<UISalvage>();
        managers.AddComponent<AchivementManager>();
        managers.AddComponent<LeaderboardManager>();
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<MusicManager>();
        managers.AddComponent<AdRewards>();
        managers.AddComponent<LanguageManager>();
        managers.AddComponent<BoxSpawner>();
        managers.AddComponent<PadController>();
        // The token pickup prefab is set on the TokenManager that Host.Wire returns.
        Host.Wire(managers.AddComponent<TokenManager>()).tokenObj = Pickup<PickUpToken>("Token");
        var ambush = managers.AddComponent<AmbushManager>();
        // The ambush template is built with prefab: true, so it is neither deactivated nor placed
        // in the level; ForceAmbush spawns copies of it at the one spawn point, x = 12.
        ambush.zombies.Add(Enemy<DestructibleAICharacterBarf>(0, prefab: true).gameObject);
        ambush.spawnPoints.Add(new GameObject("Spawn").transform);
        ambush.spawnPoints[0].position = new Vector3(12, 0.5f, 0);
        var cam = Host.Wire(new GameObject("Camera").AddComponent<CameraFollow>());

        var canvas = new GameObject("GameCanvas");
        // The UIManager lives on the canvas object, which EndScreen later reaches through
        // ui.gameObject.
        s.ui = Host.Wire(canvas.AddComponent<UIManager>());
        s.ui.coinCount.text = "0"; // the scene's label
        foreach (var name in new[] { "checkpoint", "myFade", "LevelUpText" })
            typeof(UIManager).GetField(name).SetValue(s.ui, Fade(name));
        // Eleven health sprites, plus three heads and three pack objects, fill the UIManager's
        // lists.
        for (int i = 0; i < 11; i++) s.ui.healthSprites.Add(new Sprite());
        for (int i = 0; i < 3; i++) { s.ui.healthHeads.Add(new Sprite()); s.ui.healthPacks.Add(new GameObject("pack" + i)); }
        s.ui.scalePulse = Host.Wire(new GameObject("pulse").AddComponent<ScalePulse>());
        var boss = Host.Wire(canvas.AddComponent<UIBossHealth>());
        for (int i = 0; i < 3; i++) boss.flowers.Add(new GameObject("FlowerIcon"));
        var bars = Host.Wire(canvas.AddComponent<UIHealthBarManager>());
        bars.healthbarObj = Prefab("Prefabs/HealthBar", "HealthBar");
        var bar = Host.Wire(bars.healthbarObj.AddComponent<UIHealthBar>());
        // The health bar's list holds only its skull.
        bar.hbars = new[] { bar.skull };
        var movement = canvas.AddComponent<UIMovement>();
        // Every public GameObject field of UIMovement gets its own icon prefab; ammo fields also
        // get an item id (e.g. shotGunAmmo gives "Ammo_Shotgun"), and any other field gets null.
        foreach (var f in typeof(UIMovement).GetFields())
            if (f.FieldType == typeof(GameObject))
            {
                var icon = Prefab("Prefabs/Icon_" + f.Name, "Icon_" + f.Name);
                icon.AddComponent<UIMovementItem>().id = f.Name switch
                {
                    "pistolAmmo" => "Ammo_Pistol", "assaultAmmo" => "Ammo_Assault", "pulseAmmo" => "Ammo_Pulse",
                    "shotGunAmmo" => "Ammo_Shotgun", "smgAmmo" => "Ammo_SMG", "launcherAmmo" => "Ammo_Launcher", _ => null,
                };
                f.SetValue(movement, icon);
            }
        // Wired only after all of its icon fields are set.
        Host.Wire(movement);

        var ground = new GameObject("Ground") { tag = "Ground", layer = GroundLayer };
        // An 80-wide, 1-high box centred at (20, -0.5): its top is at y = 0 and it spans x from
        // -20 to 60.
        ground.transform.position = new Vector3(20, -0.5f, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(80, 1);

        var p = new GameObject("Player") { tag = "Player" };
        // The player stays inactive until every field below is set, and is switched on at the end
        // of Build.
        p.SetActive(false);
        p.transform.position = new Vector3(0, 0.5f, 0);
        var rb = p.AddComponent<Rigidbody2D>();
        var col = p.AddComponent<BoxCollider2D>();
        col.size = new Vector2(0.8f, 1f);
        // The sight child is on SightLayer, which ignores itself and projectiles, and has an
        // 8-unit trigger circle.
        var tm = new GameObject("Targets") { layer = SightLayer };
        tm.transform.SetParent(p.transform, false);
        var targets = tm.AddComponent<TargetManager>();
        targets.player = true;
        targets.canDeactivate = false;
        var sight = tm.AddComponent<CircleCollider2D>();
        sight.isTrigger = true; sight.radius = 8;
        targets.myCircle = sight;
        s.player = p.AddComponent<DestructablePlayerCharacter>();
        // The scene would have wired these before Awake: here they are set right after.
        s.player.myTargetManager = targets;
        targets.myDest = s.player;
        Host.Wire(s.player);
        s.player.team = 1; // the gate opens for team 1 with the key
        s.player.rigidBody = rb;
        s.player.myBoxCollider = col;
        // A mask of 1 << 8 = 256 matches the ground object's layer.
        s.player.groundLayer = 1 << GroundLayer;
        s.player.myPlayerStats = p.AddComponent<PlayerStat>();
        s.player.soundManager = p.AddComponent<UnitSoundManager>();
        // Nine pickup effects, each an object with a ParticleSystem.
        for (int i = 0; i < 9; i++) s.player.pickUpEffects.Add(new GameObject("PickUpEffect").AddComponent<ParticleSystem>());
        s.player.grenade = Prefab("Prefabs/Grenade", "Grenade");
        var grenade = s.player.grenade.AddComponent<Grenade>();
        // The grenade prefab is on the player's team 1 and has a 0.2-radius collider.
        grenade.team = 1;
        grenade.myRig = s.player.grenade.AddComponent<Rigidbody2D>();
        grenade.myCol = s.player.grenade.AddComponent<CircleCollider2D>();
        grenade.myCol.radius = 0.2f;
        Host.Wire(grenade);
        cam.target = s.player.camTarget;
        // The gun's muzzle, ahead of the body (which faces right at a scale x of -1).
        s.player.body.localScale = new Vector3(-1, 1, 1);
        s.player.firepoint.SetParent(s.player.body);
        // With the body's x scale of -1, a local x of -0.7 puts the muzzle 0.7 units ahead, to the
        // right.
        s.player.firepoint.localPosition = new Vector3(-0.7f, 0.2f, 0);
        p.SetActive(true);
        return s;
    }

    // A Barf zombie as a level places it: asleep behind its sight trigger until the player comes near.
    public static T Enemy<T>(float x, float health = 30, bool prefab = false) where T : DestructableCharacter
    {
        // Prefab zombies use Host.NewPrefab for both the body and its sight child; level zombies
        // use plain GameObjects.
        GameObject New(string name) => prefab ? Host.NewPrefab(name) : new GameObject(name);
        var z = New("Zombie");
        z.tag = "Enemy";
        // A level zombie is inactive while its parts are added and is switched on just before it
        // is returned.
        if (!prefab) z.SetActive(false);
        z.transform.position = new Vector3(x, 0.5f, 0);
        var rb = z.AddComponent<Rigidbody2D>();
        var col = z.AddComponent<BoxCollider2D>();
        col.size = new Vector2(0.8f, 1f);
        var tm = New("Targets");
        tm.layer = SightLayer;
        tm.transform.SetParent(z.transform, false);
        var targets = tm.AddComponent<TargetManager>();
        targets.tran = z.transform;
        var sight = tm.AddComponent<CircleCollider2D>();
        // The 6-unit sight circle matches the stats' sightRange of 6.
        sight.isTrigger = true; sight.radius = 6;
        targets.myCircle = sight;
        var ai = z.AddComponent<T>();
        ai.myTargetManager = targets;
        targets.myDest = ai;
        Host.Wire(ai);
        ai.rigidBody = rb;
        ai.myBoxCollider = col;
        ai.soundManager = z.AddComponent<UnitSoundManager>();
        // Health and maxHealth take the same value, 30 by default; the gold of 9 is split among
        // the dropped coins, e.g. 3 or 4 coins of 3 each.
        ai.myStats = new DestructableStats { health = health, maxHealth = health, speed = 2, attackRange = 1, damage = 10, gold = 9, xp = 5, sightRange = 6 };
        ai.weapons.Add(z.AddComponent<Weapon>());
        // The zombie's one weapon fires at an interval of 1.
        ai.weapons[0].myStats.fireInterval = 1;
        ai.itemToDrop.Add(Pickup<PickUpCoin>("Coin"));
        if (!prefab) z.SetActive(true);
        return ai;
    }

    // A still enemy target, as a crate or a gate stands in a level.
    public static Destructable Dummy(float x, float health = 1000)
    {
        var go = new GameObject("Dummy") { tag = "Enemy" };
        go.transform.position = new Vector3(x, 0.5f, 0);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1f);
        var d = go.AddComponent<Destructable>();
        // Health and maxHealth both take the given value, 1000 by default.
        d.myStats.health = d.myStats.maxHealth = health;
        return d;
    }

    public static T Crate<T>(float x, float health = 20) where T : DestructableContainer
    {
        var go = new GameObject(typeof(T).Name) { tag = "Enemy" };
        go.transform.position = new Vector3(x, 0.5f, 0);
        var crate = go.AddComponent<T>();
        crate.myCollider = go.AddComponent<BoxCollider2D>();
        // Crates are blockades, so weapons hit them with their damage versus blockers.
        crate.blockade = true;
        crate.myStats.health = crate.myStats.maxHealth = health;
        return Host.Wire(crate);
    }

    public static GameObject Pickup<T>(string name) where T : PickUp
    {
        var go = Prefab("Prefabs/" + name, name);
        // Pickups sit on PickupLayer, which ignores projectiles.
        go.layer = PickupLayer;
        var p = go.AddComponent<T>();
        p.rigBody = go.AddComponent<Rigidbody2D>();
        // A solid 0.2-radius circle lands the pickup on the ground, and a separate trigger box
        // sits beside it.
        p.groundCollider = go.AddComponent<CircleCollider2D>();
        p.groundCollider.radius = 0.2f;
        p.trigger = go.AddComponent<BoxCollider2D>();
        p.trigger.isTrigger = true;
        p.fadeSpeed = 2;
        Host.Wire(p);
        typeof(T).GetField("target")?.SetValue(p, null); // unassigned, as in a prefab: the game aims it at the player
        return go;
    }

    static void SceneManagerLoad(string name)
    {
        // Loads asynchronously, and Build does not wait for the load.
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
    }
}
