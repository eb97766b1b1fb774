/*
 * Reads the scene into named text lines and reports what changed. Read looks up live objects,
 * including private fields through Make.Get, and builds a fresh dictionary on each call. Changes
 * compares that dictionary with the one kept from its previous call, appends the sounds Engine
 * recorded since then, and keeps the new dictionary for the next comparison. The same GameScreen
 * must be used across calls for the differences to mean anything.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the screen shows, as named lines; Changes gives the lines that differ from the last call.
/// </summary>
public class GameScreen
{
    /// <summary>
    /// Holds the lines from the previous Changes call; it starts empty, so the first call reports
    /// every line.
    /// </summary>
    private Dictionary<string, string> last = new Dictionary<string, string>();
    /// <summary>
    /// Counts how many entries of Engine.Sounds were already reported.
    /// </summary>
    private int soundsShown;

    public static Dictionary<string, string> Read()
    {
        var lines = new Dictionary<string, string>
        {
            ["scene"] = Engine.SceneIndex.ToString(),
            ["time scale"] = Number(Time.timeScale),
            ["cursor"] = Cursor.lockState == CursorLockMode.Locked ? "locked" : "free"
        };
        PlayerController player = Object.FindObjectsByType<PlayerController>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).FirstOrDefault();
        if (player != null)
        {
            lines["player"] = player.transform.position + " facing " + Number(player.transform.eulerAngles.y);
        }

        Camera camera = Camera.main;
        if (camera != null)
        {
            lines["camera"] = camera.transform.position + " pitch " + Number(camera.transform.eulerAngles.x) + " fov " + Number(camera.fieldOfView);
        }

        // Each found object writes the same key, so with several objects the last one found wins;
        // the fade and mind map mask loops below work the same way.
        foreach (Interactor interactor in Object.FindObjectsByType<Interactor>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            lines["target"] = Make.Get<Interactable>(interactor, "currentInteractable")?.name ?? "-";
        }

        foreach (InputManager input in Object.FindObjectsByType<InputManager>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            lines["fade"] = Number(Make.Get<Image>(input, "teleportBlack").color.a);
        }

        foreach (ShapeMenuOpener opener in Object.FindObjectsByType<ShapeMenuOpener>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            lines["mind map mask"] = Make.Get<RectTransform>(opener, "mask").sizeDelta.ToString();
        }

        // Text inside a button is skipped here because buttons are listed by label under
        // "buttons"; newlines become " | " so each entry stays on one line.
        foreach (TMP_Text text in Object.FindObjectsByType<TMP_Text>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(Engine.IsVisible))
        {
            if (text.text != "" && text.GetComponentInParent<Button>() == null)
            {
                lines["text " + text.name] = text.text.Trim().Replace("\n", " | ");
            }
        }

        foreach (Image image in Object.FindObjectsByType<Image>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(Engine.IsVisible))
        {
            // Only partly filled images are reported; a timer at 0.4 gives "fill Timer fill: 0.4".
            if (image.fillAmount < 1)
            {
                lines["fill " + image.name] = Number(image.fillAmount);
            }
        }

        foreach (UIShaker shaker in Object.FindObjectsByType<UIShaker>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            lines["shaking " + shaker.name] = shaker.GetComponent<RectTransform>().anchoredPosition.ToString();
        }

        lines["buttons"] = string.Join(" ", Engine.ClickableButtons().Select(b => "[" + Engine.Label(b) + "]"));
        foreach (UILine line in Object.FindObjectsByType<UILine>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            // Only lines whose mesh has four vertices are shown, with the colour of the first
            // vertex as hex.
            if (line.enabled && Engine.IsVisible(line) && line.Mesh.Count == 4)
            {
                lines["line " + line.name] = line.PointA + " to " + line.PointB + " #" + Unity.VisualScripting.ColorExtensions.ToHexString(line.Mesh[0].color);
            }
        }

        return lines;
    }

    /// <summary>
    /// The lines that changed since the last call, lines that went away as "name: -", then the sounds started.
    /// </summary>
    public List<string> Changes()
    {
        Dictionary<string, string> now = Read();
        // A key counts when it is new or when its value differs, so fade going from "0" to "0.5"
        // gives "fade: 0.5"; keys present last time but absent now follow after the changed ones.
        var changes = now.Where(pair => !last.TryGetValue(pair.Key, out string before) || before != pair.Value)
            .Select(pair => pair.Key + ": " + pair.Value)
            .Concat(last.Keys.Where(key => !now.ContainsKey(key)).Select(key => key + ": -"))
            .ToList();
        // If Engine.Sounds has become shorter than the count already reported, counting restarts
        // at zero and every sound in it is shown again.
        if (soundsShown > Engine.Sounds.Count)
        {
            soundsShown = 0;
        }

        changes.AddRange(Engine.Sounds.Skip(soundsShown).Select(sound => "sound: " + sound));
        soundsShown = Engine.Sounds.Count;
        last = now;
        return changes;
    }

    /// <summary>
    /// "0.##" keeps at most two decimals and drops trailing zeros, so 0.333 gives "0.33" and 1
    /// gives "1"; the invariant culture always uses a dot.
    /// </summary>
    private static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
}
