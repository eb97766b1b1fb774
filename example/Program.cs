using System;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads the intro and then reads one command a line, printing what changed
/// on the screen after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Start(0);
        var screen = new GameScreen();
        Console.WriteLine(Commands.Help);
        Print(screen);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string failure;
            try
            {
                failure = Commands.Run(line);
            }
            catch (FormatException)
            {
                failure = "bad number; " + Commands.Help;
            }

            if (failure != null)
            {
                Console.WriteLine(failure);
            }

            Print(screen);
        }
    }

    private static void Print(GameScreen screen)
    {
        foreach (string change in screen.Changes())
        {
            Console.WriteLine("  " + change);
        }

        foreach (Exception error in Engine.Errors)
        {
            Console.WriteLine("  error: " + error.Message);
        }

        Engine.Errors.Clear();
    }
}
