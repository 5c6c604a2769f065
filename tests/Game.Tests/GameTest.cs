using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the host's own scene builders and commands, with its PlayerPrefs in a new
/// temp folder and the server stand-in started in-process on a free 127.0.0.1 port.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly WebApplication server;
    protected readonly StringWriter output = new StringWriter();
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "vajeyab-" + Guid.NewGuid().ToString("N"));
    protected GameHost game;
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("VAJEYAB_DATA", dataFolder);
        Console.SetOut(output);
    }

    static GameTest()
    {
        server = ServerApp.Start("http://127.0.0.1:0");
        Environment.SetEnvironmentVariable("VAJEYAB_SERVER", server.Urls.First() + "/baklava");
    }

    protected static Store Server => (Store)server.Services.GetService(typeof(Store));

    /// <summary>Starts the game at SplashScreen and waits until the main menu is up.</summary>
    protected void StartGame()
    {
        game = new GameHost(output);
        game.Start();
        game.Wait(3);
    }

    /// <summary>Types the commands and returns what the game printed meanwhile.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands)
        {
            game.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        UnityEngine.EngineLoop.Reset();
        try
        {
            Directory.Delete(dataFolder, true);
        }
        catch (IOException)
        {
        }
    }
}
