using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hover card of a mind-map point: the clue's name, its description and the type's sprite.
/// </summary>
public class ClueDescriber : MonoBehaviour
{
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text descriptionText;
    [SerializeField] private Image image;
    [SerializeField] private AnimatedCanvasGroup group;

    public void Init(string clueName, string description)
    {
        nameText.text = clueName;
        descriptionText.text = description;
    }

    public void SetSprite(Sprite sprite)
    {
        image.sprite = sprite;
    }

    public void Show()
    {
        group.Show();
    }

    public void Hide()
    {
        group.Hide();
    }
}
