using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoginWithTablesLoadedAndMusicOn()
    {
        Game.Start();
        Assert.NotNull(Game.Find<LoginView>());
        Assert.NotNull(PlayerOriginConfigInfo.Instance.GetDataByID(1));
        Assert.Contains("Music: on", GameScene.Show());
        Assert.DoesNotContain("Error:", Game.Log);
    }
}
