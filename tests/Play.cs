using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes and plays them through its own commands.
/// </summary>
public static class Play
{
    public static void Game()
    {
        Scenes.Register();
        Engine.Start(1);
        Engine.Step();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Commands.Run(command));
        }
    }

    public static T Find<T>(string name = null) where T : Component =>
        Object.FindObjectsByType<T>(FindObjectsInactive.Include, FindObjectsSortMode.None).First(c => name == null || c.name == name);

    /// <summary>
    /// The visible text of the named object, or null.
    /// </summary>
    public static string Text(string name)
    {
        TMP_Text text = Find<TMP_Text>(name);
        return Engine.IsVisible(text) ? text.text : null;
    }

    public static bool Shown(string text) =>
        Object.FindObjectsByType<TMP_Text>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Any(t => Engine.IsVisible(t) && t.text == text);

    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " != " + actual);

    public static int Heard(string sound) => Engine.Sounds.Count(s => s.EndsWith(": " + sound));

    public static Transform Player => Find<PlayerController>().transform;

    /// <summary>
    /// Puts the player at a spot, facing a point, and lets the interactor pick its target.
    /// </summary>
    public static void Stand(float x, float z, float faceX, float faceZ)
    {
        Find<PlayerController>().SetPosition(new Vector3(x, 1, z));
        Player.rotation = Quaternion.LookRotation(new Vector3(faceX - x, 0, faceZ - z));
        Engine.Step(2);
    }

    public static string Target => Make.Get<Interactable>(Find<Interactor>(), "currentInteractable")?.name;

    public static ClueManager Clues => Find<ClueManager>();

    public static DialogueManager Dialogue => Find<DialogueManager>();

    /// <summary>
    /// Opens the door in the worn outfit and starts the resident's dialogue.
    /// </summary>
    public static void Talk()
    {
        Stand(0, 6.5f, 0, 7.8f);
        Do("press e", "wait 100");
        Stand(0, 6.5f, 0, 9.2f);
        Do("press e");
    }
}
