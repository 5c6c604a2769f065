// The host: does what the Unity player does. It builds each scene's objects, runs the frame loop and
// delivers the player's taps, drags and keys typed as commands (README lists them).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var game = new GameHost(Console.Out);
        game.Start();
        string line;
        while (!game.quit && (line = Console.ReadLine()) != null)
        {
            game.Execute(line);
        }
    }
}
