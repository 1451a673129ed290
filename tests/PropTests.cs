/*
 * Checks breakable containers and level props inside a built stage. ContainerTests places crates
 * of four container kinds with their drop lists, holds L for 150 frames, and checks that each
 * crate died and what it left behind. A second container test repeats a coffin's ammo pick 40
 * times to show the pick leans towards the ammo the player is shortest of. PropTests lines up a
 * key, gate, switch and mine along the player's path, adds four moving objects, walks the player
 * right with D, and reads each object's state after fixed frame counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ContainerTests : EngineTest
{
    /// <summary>
    /// Registers and tags the pickup under the same string, so a drop can later be told apart by
    /// drop.id.
    /// </summary>
    static GameObject Ammo(string id)
    {
        var go = Stage.Pickup<PickUpAmmo>(id);
        go.GetComponent<PickUpAmmo>().id = id;
        return go;
    }

    [Fact]
    public void CratesBreakAndDropWhatTheyHold()
    {
        var s = Stage.Build();
        // The player owns the shotgun but has no shotgun ammo, so the ammo crate, offered pistol
        // and shotgun rounds, must pick shotgun.
        PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
        PlayerInfo.instance.inventory["Ammo_Shotgun"] = 0;
        var crate = Stage.Crate<DestructableContainer>(3);
        crate.itemToDrop.Add(Stage.Pickup<PickUpCoin>("Coin"));
        var ammo = Stage.Crate<DestructableWeaponContainer>(5);
        ammo.itemToDrop.AddRange(new[] { Ammo("Ammo_Pistol"), Ammo("Ammo_Shotgun") });
        var coffin = Stage.Crate<DestructibleContainerCoffin>(7);
        coffin.itemType = DestructibleContainerCoffin.ItemType.zombie;
        var ad = Stage.Crate<DestructibleAdContainer>(9);
        ad.rewards.Add(new RewardItem { item = "gold", amount = 30, dropItem = Stage.Pickup<PickUpCoin>("Gold") });
        ad.rewards.Add(new RewardItem { item = "xp", amount = 8 });
        Host.Step(2);

        Hold(KeyCode.L, 150);
        Assert.True(crate.isDead);
        Assert.False(crate.myCollider.enabled);
        Assert.False(crate.myRenderer.enabled);
        Assert.True(ammo.isDead);
        // Single() fails if the ammo crate dropped none or both of its pickups, so exactly one
        // choice must have been made.
        var drop = Object.FindObjectsOfType<PickUpAmmo>().Single();
        Assert.Equal("Ammo_Shotgun", drop.id);
        Assert.Equal(6, drop.amount); // half of the 12 missing
        Assert.True(coffin.isDead);
        // The coffin at 7 must release an active zombie left of x = 8, near the coffin.
        Assert.Contains(Object.FindObjectsOfType<DestructibleAICharacterBarf>(), z => z.startActive && z.transform.position.x < 8);
        Assert.Empty(Host.errors);

        // The ad container is broken directly, not by the key. Its 30 gold must split into 3 to 6
        // Gold coins, and the xp reward, which has no drop item, must still leave an XP pickup.
        ad.TakeDamage(100);
        Assert.InRange(Object.FindObjectsOfType<PickUpCoin>().Count(c => c.name.StartsWith("Gold")), 3, 6);
        Assert.NotEmpty(Object.FindObjectsOfType<PickUpXP>());
    }

    [Fact]
    public void TheAmmoPickFavoursWhatThePlayerLacksMost()
    {
        var s = Stage.Build();
        PlayerInfo.instance.inventory["Wep_Shotgun_0"] = 1;
        Host.Step(1);
        int shotgun = 0;
        // With shotgun 75% short against pistol 10% short, at least 28 of 40 drops (70%) must be
        // shotgun: a random pick that favours it passes, while an even coin flip would fail.
        for (int i = 0; i < 40; i++)
        {
            PlayerInfo.instance.inventory["Ammo_Pistol"] = 27;   // 10% missing
            PlayerInfo.instance.inventory["Ammo_Shotgun"] = 3;   // 75% missing
            var crate = Stage.Crate<DestructibleContainerCoffin>(3);
            crate.itemToDrop.AddRange(new[] { Ammo("Ammo_Pistol"), Ammo("Ammo_Shotgun") });
            crate.DoDropAmmo();
            var drop = Object.FindObjectsOfType<PickUpAmmo>().Single();
            if (drop.id == "Ammo_Shotgun") shotgun++;
            // Both objects are destroyed and a frame is stepped, because Object.Destroy only takes
            // effect at the end of the frame; otherwise the next Single() would also see the old
            // drop.
            Object.Destroy(drop.gameObject);
            Object.Destroy(crate.gameObject);
            Host.Step(1);
        }
        Assert.InRange(shotgun, 28, 40);

        // By the loop's percentages both counts are now full: 27 is 10% short of 30, and 3 is 75%
        // short of 12. A crate offering only pistol ammo must still drop one pickup of 20.
        PlayerInfo.instance.inventory["Ammo_Pistol"] = 30;
        PlayerInfo.instance.inventory["Ammo_Shotgun"] = 12;
        var full = Stage.Crate<DestructibleContainerCoffin>(3);
        full.itemToDrop.Add(Ammo("Ammo_Pistol"));
        full.DoDropAmmo();
        Assert.Equal(20, Object.FindObjectsOfType<PickUpAmmo>().Single().amount);
    }
}

public class PropTests : EngineTest
{
    /// <summary>
    /// Creates an object at height 0.5 with a trigger box 2 units tall and the given width, then
    /// adds T and wires it through Host.Wire.
    /// </summary>
    static T Prop<T>(float x, float width = 1) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, 0.5f, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(width, 2);
        return Host.Wire(go.AddComponent<T>());
    }

    [Fact]
    public void TheKeyOpensTheGateASwitchTogglesItsGateAMineExplodesAndThingsMove()
    {
        var s = Stage.Build();
        // The key copy sits at x = 1.5, so walking right reaches it before the gate at 4.
        var key = Object.Instantiate(Stage.Pickup<PickUpKey>("Key"), new Vector3(1.5f, 0.5f, 0), Quaternion.identity);
        key.GetComponent<PickUpKey>().amount = 1;
        var gate = Prop<Gate>(4);
        gate.trigger = gate.GetComponent<BoxCollider2D>();
        var gateSwitch = Prop<GateSwitch>(6);
        var mine = Prop<Mine>(7.5f);
        // The mine gets a circle trigger on top of its box. Damage 20 is what the final health
        // check subtracts.
        mine.myCol = mine.gameObject.AddComponent<CircleCollider2D>();
        mine.myCol.isTrigger = true;
        mine.timer = 0.5f; mine.range = 2; mine.damage = 20;
        var smasher = Host.Wire(new GameObject("Smasher").AddComponent<Smashers>());
        // The smasher travels to y = 4 along a straight 0-to-1 curve at speed 1.
        smasher.point2.position = new Vector3(0, 4, 0);
        smasher.moveCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        smasher.speed = 1;
        var path = Host.Wire(new GameObject("Path").AddComponent<MovementPath>());
        path.points = new[] { new GameObject("A").transform, new GameObject("B").transform };
        path.points[1].position = new Vector3(10, 0, 0);
        var platform = new GameObject("Platform").AddComponent<Platform>();
        platform.path = path; platform.speed = 0.5f; platform.forward = true;
        var spinner = new GameObject("Spinner").AddComponent<RotateObject>();
        spinner.rotate = new Vector3(0, 0, 90);
        var pulse = new GameObject("Pulse").AddComponent<ScalePulse>();

        // 20 frames walking plus 120 idle give the 2.8 s that the mover checks below assume.
        Hold(KeyCode.D, 20);
        Host.Step(120);
        Assert.True(s.ui.hasKey);
        Assert.True(s.ui.keyIcon.activeSelf);
        Assert.Equal(4 * smasher.curAmt, smasher.smasher.position.y, 2); // wrapped round: 2.8 s at 1 a second
        // Worked through: at speed 0.5 the path takes 2 s out, then 0.8 s back lowers percent by
        // 0.4, from 1 to 0.6.
        Assert.Equal(0.6f, platform.percent, 1); // out in 2 s, then 0.8 s on the way back
        Assert.Equal(iTween.PointOnPath(path.points, platform.percent), platform.transform.position);
        Assert.False(platform.forward);
        // 90 degrees a second for 2.8 s gives 252.
        Assert.Equal(252, spinner.transform.eulerAngles.z, 0);
        // The pulse must have moved off scale 1 but stayed between 0.75 and 1.3.
        Assert.InRange(pulse.transform.localScale.y, 0.75f, 1.3f);
        Assert.NotEqual(1, pulse.transform.localScale.y);

        // Reaching the gate at 4 spends the key and swaps the closed object for the open one.
        Hold(KeyCode.D, 20);
        Assert.True(gate.open.activeSelf);
        Assert.False(gate.closed.activeSelf);
        Assert.False(s.ui.hasKey);
        // Passing the switch at 6 toggles it closed.
        Hold(KeyCode.D, 15);
        Assert.False(gateSwitch.isOpen);
        Assert.True(gateSwitch.closed.activeSelf);

        // invTimer is cleared so the mine's 20 damage counts. 40 more frames outlast its 0.5 s
        // timer.
        s.player.invTimer = 0;
        Hold(KeyCode.D, 15);
        Host.Step(40);
        Assert.True(mine.hasExploded);
        Assert.Equal(s.player.myStats.maxHealth - 20, s.player.myStats.health);
        Assert.Empty(Host.errors);
    }
}
