/*
 * Shows one mind-map node for a named clue. The node stays invisible and unclickable until the
 * clue is found. Once found, it is drawn with its type's sprite and backed by a describer it
 * spawned, which hover events show and hide.
 */
using AYellowpaper.SerializedCollections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CluePoint : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private string requiredClue;
    [SerializeField]
    private TMP_Text text;
    [SerializeField]
    private SerializedDictionary<ClueManager.ClueType, string> descriptions = new();
    [SerializeField]
    private Transform descriptionPoint;
    [SerializeField]
    private ClueDescriber describerPrefab;

    [Inject]
    private ClueManager clueManager;
    [Inject]
    private UIParametrs UIParametrs;

    private ClueDescriber describer;

    /// <summary>
    /// Visibility is read from the image color that Show sets, so connectors must query it only
    /// after Show has run.
    /// </summary>
    public bool IsVisible => image.color != Color.clear;
    public ClueManager.ClueType ClueType { get; private set; }

    private void Awake()
    {
        describer = Instantiate(describerPrefab, descriptionPoint);
    }

    public void Show()
    {
        if (!clueManager.FoundClue(requiredClue))
        {
            image.color = Color.clear;
            image.raycastTarget = false;
            text.gameObject.SetActive(false);
            return;
        }

        image.raycastTarget = true;
        image.color = Color.white;
        text.gameObject.SetActive(true);

        // The found clue's selected type chooses the description, node sprite and describer
        // sprite. A type with no entry in descriptions gets empty text.
        ClueType = clueManager.SelectedClue(requiredClue).Value;

        string description = "";

        if (descriptions.ContainsKey(ClueType))
        {
            description = descriptions[ClueType];
        }

        describer.Init(requiredClue, description);

        image.sprite = UIParametrs.CluePointSprites[ClueType];
        describer.SetSprite(UIParametrs.DescriberSprites[ClueType]);
    }

    private void OnValidate()
    {
        // OnValidate runs in the editor, so the label mirrors requiredClue while it is being
        // edited.
        if (text == null)
            return;
        text.text = requiredClue;
    }

    public void MouseEnter()
    {
        describer.Show();
    }

    public void MouseExit()
    {
        describer.Hide();
    }
}
