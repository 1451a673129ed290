// The host's part: it plays the Unity player for the game. It starts where the game starts (the
// splash and PlayerInfo); the bootcamp's scene is built in code when the splash loads it. Each line
// of standard input names the keys to hold (e.g. "D L", "1" is the 1 key) and, optionally, how many
// frames to hold them ("D L *50"); the keys are released for a frame between lines, and after each
// line it prints what the HUD shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static Stage stage;

    // A level's trigger: it calls its action when the player walks into it.
    class LevelTrigger : MonoBehaviour
    {
        public Action action;
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.GetComponent<DestructablePlayerCharacter>()) action();
        }
    }

    static void Trigger(string name, float x, Action action)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 1, 0);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(1, 3);
        go.AddComponent<LevelTrigger>().action = action;
    }

    static void Bootcamp()
    {
        stage = Stage.Build();
        stage.EndScreen();
        Stage.Enemy<DestructibleAICharacterBarf>(8, health: 20);
        Stage.Enemy<DestructibleAICharacterBarf>(22);
        var crate = Stage.Crate<DestructableContainer>(14);
        crate.itemToDrop.Add(Stage.Pickup<PickUpCoin>("Coin"));
        foreach (var (x, pickup) in new[] { (5f, Stage.Pickup<PickUpHealthPack>("HealthPack")), (17f, Stage.Pickup<PickUpCoin>("Coin")) })
        {
            var p = UnityEngine.Object.Instantiate(pickup, new Vector3(x, 0.5f, 0), Quaternion.identity).GetComponent<PickUp>();
            p.amount = 5;
            p.StartUp(p.transform.position);
        }
        Trigger("Checkpoint", 18, () => stage.ui.ReachedCheckPoint());
        Trigger("StageEnd", 36, () => stage.ui.EndLevel());
    }

    static void PrintHud(float peak)
    {
        var ui = stage.ui;
        float health = (ui.healthBar.fillAmount - ui.min) / (ui.max - ui.min) * 100;
        var p = stage.player.transform.position;
        Console.WriteLine($"health {health:0}%  gun {stage.player.weapons[stage.player.currentWeapon].myStats.weaponID}  ammo {ui.ammoCount.text}{ui.ammoTotal.text}  grenades {ui.grenadeCount.text}{ui.grenadeTotal.text}" +
            $"  packs {stage.player.healthPack}  coins {ui.coinCount.text}  kills {UIGoalKillCount.instance.number.text}" +
            $"  player at ({p.x:0.0}, {p.y:0.0}), highest {peak:0.0}{(ui.gameOver ? "  STAGE COMPLETE" : "")}");
    }

    static void Main()
    {
        Debug.quiet = true;
        Host.RegisterScene("Level_0_Stage_1", Bootcamp);
        Host.RegisterScene("MainMenu", () => { });
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        new GameObject("Splash").AddComponent<Splash>();
        while (stage == null && Time.frameCount < 1000) Host.Step();
        if (stage == null)
        {
            Console.WriteLine("The splash went to " + SceneManager.GetActiveScene().name + ": only the first run plays the bootcamp. Delete " + PlayerPrefs.path + " to start over.");
            return;
        }
        Host.Step(10);
        Console.WriteLine("Bootcamp. Type the keys to hold: A/D move, V jump, L fire, K knife, J grenade, 1 switch weapon.");
        PrintHud(stage.player.transform.position.y);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = words.Length > 0 && words[^1].StartsWith('*') && int.TryParse(words[^1][1..], out int n) ? n : 30;
            foreach (var w in words.Where(w => !w.StartsWith('*')))
                if (Enum.TryParse(char.IsDigit(w[0]) ? "Alpha" + w : w, true, out KeyCode k)) Input.SetKey(k, true);
            float peak = float.MinValue;
            for (int i = 0; i < frames; i++)
            {
                Host.Step();
                peak = Math.Max(peak, stage.player.transform.position.y);
            }
            Input.ReleaseAll();
            Host.Step();
            PrintHud(peak);
            foreach (var e in Host.errors) Console.WriteLine("error: " + e.Message);
            Host.errors.Clear();
        }
    }
}
