/*
 * Draws a UILine between two clue points, shown only when both points are visible and share a clue
 * type, and tinted by that type's color. While enabled, the line's ends follow the points' local
 * positions every frame.
 */
using Zenject;
using UnityEngine;

public class MindMapConnecter : MonoBehaviour
{
    [SerializeField]
    private UILine line;
    [SerializeField]
    private CluePoint point1;
    [SerializeField]
    private CluePoint point2;

    [Inject]
    private UIParametrs UIParametrs;

    private RectTransform t1;
    private RectTransform t2;

    private void Awake()
    {
        t1 = point1.GetComponent<RectTransform>();
        t2 = point2.GetComponent<RectTransform>();
    }

    public void Show()
    {
        // Depends on both points' Show having run first, because IsVisible and ClueType are set
        // there.
        if (!point1.IsVisible || !point2.IsVisible || point1.ClueType != point2.ClueType)
        {
            line.enabled = false;
            return;
        }

        line.enabled = true;

        line.LineColor = UIParametrs.ClueColors[point1.ClueType];
    }

    private void Update()
    {
        line.PointA = t1.localPosition;
        line.PointB = t2.localPosition;
    }

    private void OnValidate()
    {
        if (line == null || point1 == null || point2 == null)
            return;

        line.PointA = point1.GetComponent<RectTransform>().localPosition;
        line.PointB = point2.GetComponent<RectTransform>().localPosition;
    }
}
