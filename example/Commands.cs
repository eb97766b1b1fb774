/*
 * Turns one typed line into engine input and frames. Run picks a case by the first word and the
 * word count, feeds keys, mouse or UI actions to Engine, then calls Engine.Step so frames run
 * before the screen is read. Null means the command ran; a string is the message for the player.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's typed input: each command feeds keys, mouse or buttons to the engine and runs frames.
/// </summary>
public static class Commands
{
    public const string Help = "press KEY | hold KEY[+KEY] FRAMES | look DX DY [FRAMES] | mouse X Y | click [TEXT] | hover TEXT | unhover | wait FRAMES | quit";

    /// <summary>
    /// Runs one command; returns a message when it could not be done.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries collapses runs of spaces, so "hold  w 5" still gives three words; a
        // blank line gives none and does nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }

        // This is the text after the command word with its inner spacing kept, used as a button or
        // hover label: "click Start game" gives "Start game".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            // A case whose word count doesn't match, such as "press" alone or "hover" with no
            // text, falls through to the default message.
            case "press" when words.Length == 2:
                Hold(words[1], 1);
                return null;
            case "hold" when words.Length == 3:
                Hold(words[1], Int(words[2]));
                return null;
            case "look" when words.Length >= 3:
                Engine.SetMouseDelta(new Vector2(Float(words[1]), Float(words[2])));
                Engine.Step(words.Length > 3 ? Int(words[3]) : 1);
                // The delta is cleared before the 30 extra frames, so it applies only for the
                // given frame count.
                Engine.SetMouseDelta(Vector2.zero);
                Engine.Step(30);
                return null;
            case "mouse" when words.Length == 3:
                Engine.SetPointer(new Vector2(Float(words[1]), Float(words[2])));
                Engine.Step();
                return null;
            case "click" when words.Length == 1:
                Engine.Click();
                Engine.Step();
                return null;
            // Reached only with text after the word, since the bare "click" case above matches
            // first.
            case "click":
                return Step(Engine.ClickButton(rest), "no button shows " + rest);
            case "hover" when words.Length > 1:
                return Step(Engine.Hover(rest), "nothing to hover shows " + rest);
            case "unhover":
                Engine.Hover(null);
                Engine.Step();
                return null;
            case "wait" when words.Length == 2:
                Engine.Step(Int(words[1]));
                return null;
            case "quit":
                Application.Quit();
                return null;
            default:
                return "unknown command; " + Help;
        }
    }

    /// <summary>
    /// Holds one key, or several joined by '+'.
    /// </summary>
    private static void Hold(string keys, int frames)
    {
        // All keys go down before the frames and all come up after, so "hold w+shift 20" holds
        // both for 20 frames and then runs one frame with them released.
        foreach (string key in keys.Split('+'))
        {
            Engine.SetKey("<Keyboard>/" + key, true);
        }

        Engine.Step(frames);
        foreach (string key in keys.Split('+'))
        {
            Engine.SetKey("<Keyboard>/" + key, false);
        }

        Engine.Step();
    }

    /// <summary>
    /// One frame runs whether or not the action succeeded.
    /// </summary>
    private static string Step(bool done, string failure)
    {
        Engine.Step();
        return done ? null : failure;
    }

    private static int Int(string word) => int.Parse(word, CultureInfo.InvariantCulture);

    private static float Float(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
