/*
 * Opens and closes the mind-map view. Opening pauses the game clock, swaps the music, refreshes
 * every indicator, point and connector, blocks player input, frees the cursor and opens the shape
 * menu. Closing reverses the clock, music, input, cursor and menu, and disables the connectors.
 */
using UnityEngine;
using Zenject;

public class MindMapManager : MonoBehaviour
{
    [SerializeField]
    private ShapeMenuOpener menuOpener;

    [Inject]
    private InputManager inputManager;
    [Inject]
    private CursorManager cursorManager;
    [Inject]
    private ClueManager clueManager;

    [SerializeField]
    private AudioSource mindMusic;
    [SerializeField]
    private EaseAudioSourse baseMusic;

    [SerializeField]
    private GameObject noCluesObject;

    private bool isOpened;

    private CluePoint[] points;
    private MindMapConnecter[] connectors;
    private PressureOptionIndicator[] pressureIndicators;

    private void Awake()
    {
        points = GetComponentsInChildren<CluePoint>();
        connectors = GetComponentsInChildren<MindMapConnecter>();
        // Passing true includes inactive objects, so indicators turned off by an earlier Show are
        // still found and refreshed on the next open.
        pressureIndicators= GetComponentsInChildren<PressureOptionIndicator>(true);
        foreach (var c in connectors)
        {
            // Connectors stay disabled while the map is closed, so their Update does not move the
            // lines.
            c.enabled = false;
        }
    }

    public void ChangeShowMode()
    {
        if (isOpened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    public void Open()
    {
        // Opening does nothing while the clue manager's IsOpened is true.
        if (clueManager.IsOpened)
        {
            return;
        }

        if (clueManager.CurPressureCount > 0)
        {
            noCluesObject.SetActive(false);
        }

        Time.timeScale = 0f;
        baseMusic.Stop();
        mindMusic.Play();

        foreach (var indicator in pressureIndicators)
        {
            indicator.Show();
        }

        foreach (var p in points)
        {
            // Points are shown before connectors because each connector reads its points'
            // visibility and clue type.
            p.Show();
        }

        foreach (var c in connectors)
        {
            c.enabled = true;
            c.Show();
        }

        isOpened = true;
        inputManager.SetPlayerEnabled(false);
        cursorManager.SetLockMode(false);

        menuOpener.Show();
    }

    public void Close()
    {
        if (!isOpened)
        {
            return;
        }

        Time.timeScale = 1f;
        baseMusic.Play();
        mindMusic.Stop();

        foreach (var c in connectors)
        {
            c.enabled = false;
        }

        isOpened=false;
        inputManager.SetPlayerEnabled(true);
        cursorManager.SetLockMode(true);

        menuOpener.Hide();
    }
}
