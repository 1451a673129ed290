using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : EngineTest
{
    static string Boot()
    {
        new GameObject("PlayerInfo").AddComponent<PlayerInfo>();
        new GameObject("Splash").AddComponent<Splash>();
        Host.Step(50);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Host.Step(150);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void TheFirstRunGoesToTheBootcampAndLaterRunsToTheMenu()
    {
        Assert.Equal("Level_0_Stage_1", Boot());
        Host.Reset();
        PlayerPrefs.SetInt("BootCampComplete", 1);
        Assert.Equal("MainMenu", Boot());
    }
}
