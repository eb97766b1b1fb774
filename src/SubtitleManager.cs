/*
 * Shows a subtitle line through a fading group and hides it after holdSubtitleDelay real-time
 * seconds. Each new line restarts that timer, so the hold counts from the latest line.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class SubtitleManager : MonoBehaviour
{
    [SerializeField]
    private TMP_Text subtitles;
    [SerializeField]
    protected float holdSubtitleDelay;
    [SerializeField]
    protected AnimatedCanvasGroup subtitleGroup;

    private Color subtiteColor;
    private Coroutine hideSubtitleCor;

    private void Start()
    {
        // The text's starting color is saved so that every new line resets to it.
        subtiteColor = subtitles.color;
        subtitles.text = "";
    }

    public void SetSubtitle(string subtitle)
    {
        if (hideSubtitleCor != null)
        {
            StopCoroutine(hideSubtitleCor);
        }

        hideSubtitleCor = StartCoroutine(HideSubtitle());
        subtitleGroup.Show();

        subtitles.color = subtiteColor;
        subtitles.text = subtitle;
    }

    private IEnumerator HideSubtitle()
    {
        yield return new WaitForSecondsRealtime(holdSubtitleDelay);
        subtitleGroup.Hide();
        hideSubtitleCor = null;
    }
}
