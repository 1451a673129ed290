/*
 * Boots the game from its splash screen and checks which scene it loads, depending on the
 * "BootCampComplete" preference. It then runs the program's console entry point with scripted
 * input and reads the HUD lines that start with "health" from the captured output. Boot creates
 * the PlayerInfo and Splash objects itself and advances the engine host, so each boot starts from
 * whatever preferences the test has set.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : EngineTest
{
    static string Boot()
    {
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        new GameObject("Splash").AddComponent<Splash>();
        // The active scene must still have an empty name after the first 50 steps, so the splash
        // has not switched scenes yet; after 150 more steps Boot returns whatever scene is active.
        Host.Step(50);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Step(150);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void TheFirstRunGoesToTheBootcampAndLaterRunsToTheMenu()
    {
        Assert.Equal("Level_0_Stage_1", Boot());
        // The host is reset between the two boots, and the completion flag is set after the reset,
        // so the second boot sees it.
        Host.Reset();
        PlayerPrefs.SetInt("BootCampComplete", 1);
        Assert.Equal("MainMenu", Boot());
    }

    [Fact]
    public void TheStartPressesOneAsTheWeaponKeyAndReleasesTheKeysBetweenLines()
    {
        PlayerPrefs.SetInt("HasSave", 1);
        PlayerPrefs.SetString("Inventory", "{\"Bag_0\":1,\"Wep_Pistol_0\":1,\"Wep_Shotgun_0\":1,\"Ammo_Pistol\":30,\"Ammo_Shotgun\":12}");
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetIn(new StringReader("1\nV\nV\n"));
        Console.SetOut(output);
        // Console output is restored in finally, so later tests print normally even if the entry
        // point throws.
        try { typeof(Stage).Assembly.EntryPoint.Invoke(null, null); }
        finally { Console.SetOut(console); }
        // Only lines starting with "health" count as HUD lines; the second must show the shotgun
        // as the current gun and the fourth must show a highest value above 4.5.
        var hud = output.ToString().Split('\n').Where(l => l.StartsWith("health")).ToArray();
        Assert.Contains("gun Wep_Shotgun_0", hud[1]);
        Assert.True(float.Parse(hud[3].Split("highest ")[1]) > 4.5f); // a double jump
    }
}
