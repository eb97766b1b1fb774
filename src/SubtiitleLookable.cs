/*
 * A lookable that shows a subtitle instead of opening the clue view. The window hooks switch
 * Ignore off while the window is looked at and on when the look ends.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class SubtiitleLookable : LookableItem
{
    [SerializeField] [Multiline] private string subtitle;
    [Inject] private SubtitleManager subtitleManager;

    public override void Interact()
    {
        subtitleManager.SetSubtitle(subtitle);
        // Ignore is cleared at the end of the current frame rather than right away.
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        yield return new WaitForEndOfFrame();
        Ignore = false;
    }

    public override void OnWindowLook()
    {
        Ignore = false;
    }

    public override void OnWindowUnLook()
    {
        Ignore = true;
    }
}
