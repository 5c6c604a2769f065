// The host: does what the Unity player does. It builds each scene's objects, runs the frame loop and
// delivers the player's taps, drags and keys typed as commands (README lists them).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        // Runs talk to the server stand-in on this machine unless a setting says otherwise.
        if (Environment.GetEnvironmentVariable("VAJEYAB_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("VAJEYAB_SERVER", "http://127.0.0.1:5080/baklava");
        }
        var game = new GameHost(Console.Out);
        game.Start();
        string line;
        while (!game.quit && (line = Console.ReadLine()) != null)
        {
            game.Execute(line);
        }
    }
}
