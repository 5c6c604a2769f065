/*
 * Checks the first start: the splash leads to the main menu with zero coins, filled level and
 * story lists and a generated User@ name.
 */
using System.Linq;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashLoadsTheMainMenuWithLevelsAndSavesThePlayer()
    {
        // Counted first, so the end check shows both starts together registered one new user while
        // keeping the client code.
        int users = Server.Users.Count;
        StartGame();
        var screen = GameHost.Show();
        Assert.StartsWith("scene MainMenu", screen);
        Assert.Contains("Canvas/TopBar/CoinCount: 0", screen);
        Assert.Contains("Canvas/MainMenu/StatsBoard", screen);
        var gm = GameManager.instance;
        Assert.All(new[] { gm.allFaPatterns.Count, gm.allDonut1FaLevels.Count, gm.allDonut2FaLevels.Count, gm.allBonzaFaLevels.Count, gm.allCookieFaLevels.Count, gm.allStory.Count }, n => Assert.True(n > 0));
        Assert.StartsWith("User@", gm.player.UserName);
        string clientCode = gm.CheckClientCode();

        UnityEngine.EngineLoop.Reset();
        StartGame();
        Assert.Equal(clientCode, GameManager.instance.CheckClientCode());
        Assert.StartsWith("User@", GameManager.instance.player.UserName);
        Assert.Equal(users + 1, Server.Users.Count);
    }
}
