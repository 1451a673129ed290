using UnityEngine;

// The bootcamp stage, built in code from the game's real classes as a scene would hold them.
public class Stage
{
    public const int GroundLayer = 8;
    public DestructablePlayerCharacter player;
    public UIManager ui;

    public static GameObject Prefab(string path, string name)
    {
        var go = Host.NewPrefab(name);
        Host.RegisterPrefab(path, go);
        return go;
    }

    static GameObject WeaponPrefab(string id, GameObject projectile)
    {
        var go = Prefab("Prefabs/" + id, id);
        var w = go.AddComponent<Weapon>();
        w.projectile = projectile;
        if (id.Contains("Knife")) w.type = Weapon.WeaponType.melee;
        return go;
    }

    public static Stage Build()
    {
        var s = new Stage();
        SceneManagerLoad("Level_0_Stage_1");
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();

        var bullet = Prefab("Prefabs/Bullet", "Bullet");
        bullet.AddComponent<Rigidbody2D>().isKinematic = true;
        var bc = bullet.AddComponent<BoxCollider2D>();
        bc.isTrigger = true; bc.size = new Vector2(0.2f, 0.2f);
        var proj = Host.Wire(bullet.AddComponent<Projectile>());
        proj.col = bc;
        WeaponPrefab("Wep_Pistol_0", bullet);
        WeaponPrefab("Wep_Knife_0", null);
        WeaponPrefab("Wep_Grenade_0", null);

        var managers = new GameObject("Managers");
        managers.AddComponent<ObjectPool>();
        managers.AddComponent<GameManager>();
        Host.Wire(managers.AddComponent<EffectManager>());
        Host.Wire(managers.AddComponent<UICombatText>());
        Host.Wire(managers.AddComponent<XPManager>());
        managers.AddComponent<GoalManager>();
        managers.AddComponent<UISalvage>();
        managers.AddComponent<AchivementManager>();
        managers.AddComponent<LeaderboardManager>();
        managers.AddComponent<AnalyticsManager>();
        managers.AddComponent<MusicManager>();
        managers.AddComponent<AdRewards>();
        managers.AddComponent<LanguageManager>();
        managers.AddComponent<BoxSpawner>();
        Host.Wire(managers.AddComponent<TokenManager>());
        var cam = Host.Wire(new GameObject("Camera").AddComponent<CameraFollow>());

        var canvas = new GameObject("GameCanvas");
        s.ui = Host.Wire(canvas.AddComponent<UIManager>());
        foreach (var name in new[] { "checkpoint", "myFade", "LevelUpText" })
        {
            var fade = Host.Wire(new GameObject(name).AddComponent<CanvasFade>());
            fade.group = fade.gameObject.AddComponent<CanvasGroup>();
            typeof(UIManager).GetField(name).SetValue(s.ui, fade);
        }
        for (int i = 0; i < 11; i++) s.ui.healthSprites.Add(new Sprite());
        for (int i = 0; i < 3; i++) { s.ui.healthHeads.Add(new Sprite()); s.ui.healthPacks.Add(new GameObject("pack" + i)); }
        s.ui.scalePulse = Host.Wire(new GameObject("pulse").AddComponent<ScalePulse>());
        Host.Wire(canvas.AddComponent<UIMovement>());

        var ground = new GameObject("Ground") { tag = "Ground", layer = GroundLayer };
        ground.transform.position = new Vector3(20, -0.5f, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(80, 1);

        var p = new GameObject("Player");
        p.SetActive(false);
        p.transform.position = new Vector3(0, 0.5f, 0);
        var rb = p.AddComponent<Rigidbody2D>();
        var col = p.AddComponent<BoxCollider2D>();
        col.size = new Vector2(0.8f, 1f);
        var tm = new GameObject("Targets");
        tm.transform.SetParent(p.transform);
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
        s.player.rigidBody = rb;
        s.player.myBoxCollider = col;
        s.player.groundLayer = 1 << GroundLayer;
        s.player.myPlayerStats = p.AddComponent<PlayerStat>();
        s.player.soundManager = p.AddComponent<UnitSoundManager>();
        s.player.grenade = Prefab("Prefabs/Grenade", "Grenade");
        cam.target = s.player.camTarget;
        p.SetActive(true);
        return s;
    }

    static void SceneManagerLoad(string name)
    {
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
    }
}
