/*
 * Counts down delay seconds on screen, then starts the phrase's dialogue and hides itself; Stop
 * cancels the countdown. Play also sets Ignore on the manager's DialogueStarter.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class PhoneTimer : MonoBehaviour
{
    [SerializeField] private AnimatedCanvasGroup group;
    [SerializeField] private TMP_Text text;
    [SerializeField] private DialogueManager manager;
    [SerializeField] private DialoguePhrase phrase;
    [SerializeField] private int delay = 60;

    public void Play()
    {
        StartCoroutine(Wait());
        group.Show();
        manager.GetComponent<DialogueStarter>().Ignore = true;
    }

    public void Stop()
    {
        StopAllCoroutines();
        group.Hide();
    }

    private IEnumerator Wait()
    {
        int t = delay;
        text.text = t.ToString();
        while (t > 0)
        {
            // WaitForSeconds uses scaled time, so the countdown halts while timeScale is zero.
            yield return new WaitForSeconds(1);
            // Pre-decrement shows the new value each second: with delay 60 the text reads 60, 59,
            // and so on down to 0, then the dialogue starts.
            text.text = (--t).ToString();
        }

        manager.StartDialogue(phrase);
        group.Hide();
    }
}
