using UnityEngine;
using Xunit;

public class StageTests : EngineTest
{
    [Fact]
    public void ThePlayerRunsJumpsLandsAndJumpsAgainThroughTheButton()
    {
        var s = Stage.Build();
        Host.Step(30);
        float x = s.player.transform.position.x;
        Input.SetKey(KeyCode.D, true);
        Host.Step(20);
        Assert.True(s.player.transform.position.x > x + 1);
        Assert.False(s.player.lookingLeft);
        s.ui.OnClickJump();
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);
        Assert.False(s.ui.canJump);
        Host.Step(150);
        Assert.InRange(s.player.transform.position.y, 0.45f, 0.55f);
        Assert.True(s.ui.canJump);
        s.ui.OnClickJump();
        Host.Step(10);
        Assert.True(s.player.transform.position.y > 0.8f);
        Assert.Empty(Host.errors);
    }
}
