using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class ShapeMenuOpener : MonoBehaviour
{
    [SerializeField]
    private Vector2 openMaskScale;
    [SerializeField]
    protected float showTime = 0.5f;
    [SerializeField]
    private RectTransform mask;

    private Tween tween;
    private CanvasGroup group;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
        Hide();
    }

    /// <summary>
    /// The panel opens by growing the mask's size; input is enabled immediately, not after the
    /// tween.
    /// </summary>
    public void Show()
    {
        if (tween != null)
        {
            tween.Kill();
        }

        // Independent of timeScale, so the mask opens while the map keeps the game paused.
        tween = mask.DOSizeDelta(openMaskScale, showTime).SetUpdate(true);
        group.blocksRaycasts = true;
        group.interactable = true;
    }

    public void Hide()
    {
        if (tween != null)
        {
            tween.Kill();
        }

        // Closing shrinks the mask to zero size, hiding the content it clips, also while paused.
        tween = mask.DOSizeDelta(Vector2.zero, showTime).SetUpdate(true);
        group.blocksRaycasts = false;
        group.interactable = false;
    }
}
