/*
 * Runs the conversation panel. StartDialogue locks player input and picks a first phrase.
 * SetPhrase appends that phrase to a rich-text log, applies its clue and costume effects and
 * builds option buttons. Choosing an option, or letting the timer run out, runs the option's
 * action, logs its line and moves on to its result phrase. StopDialogue gives control back and
 * runs the exit action of the last phrase. seenPhrases, currentAction and AngerPoints carry state
 * between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Debug = UnityEngine.Debug;

public class DialogueManager : MonoBehaviour
{
    [SerializeField] private LookingHandler LookingHandler;
    
    /// <summary>
    /// Entries are checked in array order, and the first one whose condition holds gives the
    /// opening phrase.
    /// </summary>
    [Serializable]
    private struct OpenPhrase
    {
        [Expandable] public DialogueCondition selectCondition;
        [Expandable] public DialoguePhrase phrase;
    }

    [SerializeField] private OpenPhrase[] openPhrases;

    [Inject] private CursorManager cursorManager;
    [Inject] private InputManager inputManager;
    [Inject] private CostumManager costumManager;
    [Inject] private ClueManager clueManager;
    [Inject] private GameEnder gameEnder;

    [SerializeField] private EnterDoor door;
    [SerializeField] private float timerDuration;

    [Header("-----------UI---------------")]
    [SerializeField] protected AnimatedCanvasGroup dialogueGroup;

    [SerializeField] protected AnimatedCanvasGroup timerGroup;
    [SerializeField] private Color playerTextColor;
    [SerializeField] private Color npcTextColor;
    [SerializeField] private Color npcAngryColor;
    [SerializeField] private Color systemTextColor;

    [SerializeField] private TMP_Text phraseText;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private RectTransform contentRect;
    [SerializeField] private Image timerDisplay;

    [Header("-----------Answers---------------")] [SerializeField]
    private string moneyClue;
    [SerializeField] private string lonelessClue;
    [SerializeField] private Button buttonPrefab;
    [SerializeField] private Transform buttonsOrigin;
    [SerializeField] private DialoguePhrase.DialogueOption exitOption;
    [SerializeField] private HouseOpener houseOpener;
    [SerializeField] private PhoneTimer phoneTimer;

    public int AngerPoints { get; private set; }
    public bool Opened { get; private set; }

    [SerializeField]
    private AudioSource playerSource;
    [SerializeField]
    private AudioSource baseSource;
    [SerializeField]
    private AudioSource angrySource;

    private List<Button> buttons = new();
    /// <summary>
    /// Phrases are only ever added here, and StartDialogue does not reset this set, so SeenPhrase
    /// answers across every dialogue in the scene.
    /// </summary>
    private HashSet<DialoguePhrase> seenPhrases = new();
    private ConditionSourceData conditionSourceData;
    private bool inDialogue;
    private Coroutine timerCor;
    /// <summary>
    /// The exit action of the most recently shown phrase, run by StopDialogue.
    /// </summary>
    private DialogueOptionAction currentAction;

    private void Awake()
    {
        dialogueGroup.Hide();

        conditionSourceData = new ConditionSourceData()
        {
            costumManager = costumManager,
            clueManager = clueManager,
            dialogueManager = this
        };

        SetupScrollView();
    }

    /// <summary>
    /// Makes the content rect grow to the text's preferred height so the view can scroll. This does
    /// nothing when no ScrollRect is assigned.
    /// </summary>
    private void SetupScrollView()
    {
        if (scrollRect == null) return;
        var fitter = contentRect.GetComponent<ContentSizeFitter>();
        if (fitter == null) fitter = contentRect.gameObject.AddComponent<ContentSizeFitter>();
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    }

    public bool SeenPhrase(DialoguePhrase phrase) => seenPhrases.Contains(phrase);

    /// <summary>
    /// A null condition counts as met. Each check re-inits the condition with the shared source
    /// data before asking it.
    /// </summary>
    private bool IsSatisfy(DialogueCondition condition)
    {
        if (condition == null) return true;
        condition.Init(conditionSourceData);
        return condition.Satisfy();
    }

    /// <summary>
    /// Wraps the line in TMP alignment and color tags by speaker: player on the right, system
    /// centered, NPC on the left in the base or angry color. NPC lines other than "" and "..." also
    /// play the matching voice source.
    /// </summary>
    private void AddText(string text, PhraseType type)
    {
        float previousVerticalPosition = scrollRect.verticalNormalizedPosition;
        Debug.Log(type);
        phraseText.text += "\n";
        switch (type)
        {
            case PhraseType.Player:
                phraseText.text += $"<align=right><color=#{playerTextColor.ToHexString()}>{text}</color></align>\n";
                break;

            case PhraseType.System:
                phraseText.text += $"<align=center><color=#{systemTextColor.ToHexString()}>{text}</color></align>\n";
                break;

            default:
                Color color = type == PhraseType.NPC_Base ? npcTextColor : npcAngryColor;
                phraseText.text += $"<align=left><color=#{color.ToHexString()}>{text}</color></align>\n";
                if (text != "" && text != "...")
                {
                    if (type == PhraseType.NPC_Base)
                        baseSource.Play();
                    else
                        angrySource.Play();
                }
                break;
        }

        // Rebuilds the layout now so that preferredHeight already includes the new line.
        Canvas.ForceUpdateCanvases();

        float textHeight = phraseText.preferredHeight;
        float viewportHeight = scrollRect.viewport.rect.height;

        // Once the log is taller than the viewport, it jumps to the bottom (normalized 0) to show
        // the newest line.
        if (textHeight > viewportHeight)
        {
            scrollRect.verticalNormalizedPosition = 0f;
            return;
        }
        
        // If the view was near the bottom, it goes back to the top. For example, 0.05 becomes 1,
        // while 0.4 is kept.
        if (previousVerticalPosition < 0.1f)
            scrollRect.verticalNormalizedPosition = 1f;
        else
            scrollRect.verticalNormalizedPosition = previousVerticalPosition;
    }

/// <summary>
/// Orders the voices: a player voice waits until both NPC sources stop, and an NPC voice waits for
/// the player source. System lines play nothing.
/// </summary>
private System.Collections.IEnumerator PlaySound(PhraseType t)
{
    switch (t)
    {
        case PhraseType.Player:
            yield return new WaitWhile(() => angrySource.isPlaying || baseSource.isPlaying);
            playerSource.Play();
            break;
        case PhraseType.NPC_Base:
            yield return new WaitWhile(() => playerSource.isPlaying);
            baseSource.Play();
            break;
        case PhraseType.NPC_Angry:
            yield return new WaitWhile(() => playerSource.isPlaying);
            angrySource.Play();
            break;
        case PhraseType.System:
            break;
    }
}

    private void ClearText()
    {
        phraseText.text = string.Empty;
    }

    /// <summary>
    /// Anger, log and buttons are reset on every open. An explicit startPhrase skips openPhrases.
    /// If no entry's condition holds, the panel opens empty with no buttons.
    /// </summary>
    public void StartDialogue(DialoguePhrase startPhrase = null)
    {
        AngerPoints = 0;
        inDialogue = true;
        scrollRect.verticalNormalizedPosition = 1f;
        Opened = true;
        
        ClearText();

        ClearButtons();

        dialogueGroup.Show();
        cursorManager.SetLockMode(false);
        inputManager.SetPlayerEnabled(false);
        // Pauses the door's auto-close countdown while talking.
        door.OnDialogueOpen();

        if (startPhrase != null)
        {
            SetPhrase(startPhrase);
            return;
        }

        foreach (var openPhrase in openPhrases)
        {
            if (IsSatisfy(openPhrase.selectCondition))
            {
                SetPhrase(openPhrase.phrase);
                break;
            }
        }
    }

    public void StopDialogue()
    {
        if(inDialogue == false) return;
        
        Opened = false;
        dialogueGroup.Hide();
        cursorManager.SetLockMode(true);
        inputManager.SetPlayerEnabled(true);
        inDialogue = false;
        // Releases the door, then runs the last phrase's exit action, so LookNPC can block it
        // again; CloseDialogue here re-enters and is stopped by the guard above.
        door.OnDialogueClose();
        HandleAction(currentAction);
    }

    /// <summary>
    /// The action runs first. For a CloseDialogue option, StopDialogue therefore hides the panel
    /// and runs the current phrase's exit action, and the result phrase is still set afterwards.
    /// </summary>
    private void OnOptionSelect(DialoguePhrase.DialogueOption option)
    {
        HandleAction(option.OnSelect);
        StopTimer();
        AddText(option.Text, option.isSystem ? PhraseType.System : PhraseType.Player);
        SetPhrase(option.ResultPhrase);
    }

    /// <summary>
    /// Each action value maps to one side effect. Values not listed here do nothing.
    /// </summary>
    private void HandleAction(DialogueOptionAction action)
    {
        switch (action)
        {
            case DialogueOptionAction.CloseDialogue:
                StopDialogue();
                break;

            case DialogueOptionAction.CloseDoor:
                door.Close();
                break;

            case DialogueOptionAction.PhoneTimer:
                phoneTimer.Play();
                break;

            case DialogueOptionAction.openHouse:
                houseOpener.Enter();
                break;

            case DialogueOptionAction.GoAway:
                houseOpener.Exit();
                break;
            
            case DialogueOptionAction.Win:
                gameEnder.Win();
                break;
            
            case DialogueOptionAction.Lose:
                gameEnder.Lose();
                break;
            case DialogueOptionAction.AddMoneyClue:
                clueManager.SetOption(moneyClue, ClueManager.ClueType.Money);
                break;
            case DialogueOptionAction.AddAloneClue:
                clueManager.SetOption(lonelessClue, ClueManager.ClueType.Loneless);
                break;
            case DialogueOptionAction.LookNPC:
                // StopDialogue hands back control and releases the door. OnDialogueOpen then
                // pauses the door's countdown again while look mode is active.
                StopDialogue();
                door.OnDialogueOpen();
                LookingHandler.Activate();
                LookingHandler.EnterLookMode();
                break;
        }
    }

    /// <summary>
    /// Options whose ShowCondition fails get no button. The label goes on the TMP_Text in the
    /// prefab's first child.
    /// </summary>
    private void CreateButton(DialoguePhrase.DialogueOption option)
    {
        if (!IsSatisfy(option.ShowCondition)) return;

        var button = Instantiate(buttonPrefab, buttonsOrigin);
        button.transform.GetChild(0).GetComponent<TMP_Text>().text = option.ButtonText;
        button.onClick.AddListener(() => OnOptionSelect(option));

        buttons.Add(button);
    }

    /// <summary>
    /// The list is emptied after destroying the buttons, so the next call does not touch the same
    /// objects again.
    /// </summary>
    private void ClearButtons()
    {
        foreach (var button in buttons)
        {
            Destroy(button.gameObject);
        }

        buttons.Clear();
    }

    private void SetPhrase(DialoguePhrase phrase)
    {
        // A null phrase returns here, leaving the previous buttons, timer and exit action in
        // place.
        if (phrase == null) return;

        seenPhrases.Add(phrase);
        
        // Each flag calls BlockClue once, so a phrase with both flags set calls it twice.
        if (phrase.BlockOneClue)
        {
            clueManager.BlockClue();
        }

        if (phrase.BlockSecondClue)
        {
            clueManager.BlockClue();
        }

        var phraseType = phrase.PhraseType;
        // An angry phrase the player cannot leave is shown and voiced in the base style. It still
        // adds anger below, because that check reads the phrase's own type.
        if (phraseType == PhraseType.NPC_Angry && !phrase.CanPlayerExit)
        {
            phraseType = PhraseType.NPC_Base;
        }

        AddText(phrase.Text, phraseType);

        // Each angry phrase adds one anger point and blocks whatever costume is currently worn.
        if (phrase.PhraseType == PhraseType.NPC_Angry)
        {
            AngerPoints++;
            costumManager.BlockCostume(costumManager.UsedCostum);
        }

        if (phrase.BlockCostum)
        {
            costumManager.BlockCostume(costumManager.UsedCostum);
        }
        
        ClearButtons();
        foreach (var option in phrase.Options)
        {
            CreateButton(option);
        }

        // The exit option always comes last and is still subject to its own ShowCondition.
        if (phrase.CanPlayerExit)
        {
            CreateButton(exitOption);
        }

        if (phrase.UseTimer)
        {
            if (timerCor != null) StopCoroutine(timerCor);
            timerCor = StartCoroutine(StartTimer(phrase));
        }

        // Set last, so it always reflects the phrase now on screen.
        currentAction = phrase.OnExitAction;
    }

    /// <summary>
    /// Counts timerDuration down while the fill goes from 1 to 0. With a duration of 4, the fill
    /// reads 0.5 after about 2 seconds. At 0 the TimeOutOption is chosen as if clicked. A duration
    /// of zero or less skips the loop, so the timeout happens at once.
    /// </summary>
    private System.Collections.IEnumerator StartTimer(DialoguePhrase phrase)
    {
        timerGroup.Show();
        timerDisplay.fillAmount = 1f;
        float t = timerDuration;
        while (t > 0)
        {
            yield return new WaitForEndOfFrame();
            t -= Time.deltaTime;
            timerDisplay.fillAmount = t / timerDuration;
        }

        OnOptionSelect(phrase.TimeOutOption);
    }

    /// <summary>
    /// Hides the timer UI even when no timer is running. timerCor keeps its old reference.
    /// </summary>
    private void StopTimer()
    {
        if (timerCor != null) StopCoroutine(timerCor);
        timerGroup.Hide();
    }
}
