/*
 * Fades a CanvasGroup's alpha in or out over real time, starting hidden, while Show and Hide
 * switch raycast blocking and interactability at once, before the fade ends.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class AnimatedCanvasGroup : MonoBehaviour
{
    [SerializeField]
    protected float showTime = 0.5f;

    private Coroutine cor;
    private CanvasGroup group;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        Hide();
    }

    public void Show()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }

        cor = StartCoroutine(SetAlpha(1));
        group.blocksRaycasts = true;
        group.interactable = true;
    }

    public void Hide()
    {
        if (cor != null)
        {
            StopCoroutine(cor);
        }

        cor = StartCoroutine(SetAlpha(0));
        group.blocksRaycasts = false;
        group.interactable = false;
    }

    private IEnumerator SetAlpha(float a)
    {
        while (group.alpha != a)
        {
            yield return new WaitForEndOfFrame();
            // Each step moves alpha by unscaled delta divided by showTime: with 0.5 that is 2 per
            // real second, so a full fade takes 0.5 s even at timeScale 0.
            group.alpha = Mathf.MoveTowards(group.alpha, a, Time.unscaledDeltaTime / showTime);
        }
    }
}
