/*
 * Records which clue category the player assigns to each inspected item and counts picks per
 * category. A category becomes a pressure option when its count reaches optionsToPressure, which
 * plays pressureSource and punches the indicator. Show pauses the game and fills the choice panel
 * from a LookableItem; SetOptionButton reads the choice against that stored item and calls Hide,
 * which resumes time and returns the camera. CurPressureCount counts every pick plus each
 * BlockClue call. When it equals pressureCount and none of Medical, Loneless or Money is a
 * pressure option, AllClues is forced to pressure, and Start does the same for Time after
 * pressureTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

public class ClueManager : MonoBehaviour
{
    public enum ClueType
    {
        Medical, Loneless, Money, Nothing, Time, AllClues
    }
    [SerializeField] private RectTransform indicator;
    [SerializeField] private float punchPower = 0.2f;
    [SerializeField] private float punchTime = 1.2f;
    [SerializeField] private AnimatedCanvasGroup group;
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text variant1;
    [SerializeField] private TMP_Text variant2;
    [Inject] private CameraMover cameraMover;
    private LookableItem currentItem;
    /// <summary>
    /// Maps an item name to the category chosen for it; a later choice for the same name overwrites
    /// the earlier one.
    /// </summary>
    private Dictionary<string, ClueType> selectedClues = new Dictionary<string, ClueType>();
    [SerializeField] private int optionsToPressure = 3;
    /// <summary>
    /// Pick count per category; HasPressureOption treats a count of at least optionsToPressure as a
    /// pressure option.
    /// </summary>
    private Dictionary<ClueType, int> selectedOptions = new Dictionary<ClueType, int>(); 
    [SerializeField] private AudioSource pressureSource;  
    [SerializeField] private AudioSource clueSource;  
    [SerializeField] private int pressureTime;
    [SerializeField] private int pressureCount;
    public bool IsOpened {get; private set;}
    public int CurPressureCount {get; private set;}
    private IEnumerator Start() 
    {
        // After pressureTime seconds, Time is forced to pressure only if none of the three main
        // categories has reached the threshold by then.
        yield return new WaitForSeconds(pressureTime);
        if ( ! HasPressureOption(ClueType.Medical) && ! HasPressureOption(ClueType.Loneless) && ! HasPressureOption(ClueType.Money))
        {
            pressureSource.Play();
            selectedOptions[ClueType.Time] = optionsToPressure;
            indicator.DOPunchScale(Vector3.one * punchPower, punchTime);
        }
    }

    /// <summary>
    /// Adds to the pressureCount tally without recording any clue; reaching it works as in SetOption.
    /// </summary>
    public void BlockClue()
    {
        CurPressureCount++;

        // The test is == rather than >=, so the forced AllClues outcome can only fire on the call
        // that makes the count exactly pressureCount.
        if (CurPressureCount == pressureCount && ! HasPressureOption(ClueType.Medical) && ! HasPressureOption(ClueType.Loneless) && ! HasPressureOption(ClueType.Money))
        {
            pressureSource.Play();
            selectedOptions[ClueType.AllClues] = optionsToPressure;
            indicator.DOPunchScale(Vector3.one * punchPower, punchTime);
        }
    }

    public bool HasAnyPressureOption()
    {
        foreach (var item in selectedOptions.Values)
        {
            // Also true for Time or AllClues, because Start, BlockClue and the pick methods set
            // those directly to the threshold.
            if (item >= optionsToPressure)
            return true;
        }

        return false;
    }

    public bool HasPressureOption(ClueType type)
    {
        if ( ! selectedOptions.ContainsKey(type))
        return false;

        return selectedOptions[type] >= optionsToPressure;
    }

    public void SetOptionButton(int selected)
    {
        // Index 0 takes the item's first category and any other index takes the second;
        // currentItem is the one passed to the last Show.
        ClueType type = selected == 0 ? currentItem.type1 : currentItem.type2;
        // The key is the displayed name, which Show copied from item.itemName.
        selectedClues[nameText.text] = type;
        clueSource.Play();
        // Hide runs before the tallies change, so timeScale is back to 1 when the tweens below
        // start.
        Hide();
        CurPressureCount++;

        if ( selectedOptions.ContainsKey(type))
        {
            selectedOptions[type]++;
            // Because the test is equality, the cue fires once: with optionsToPressure 3, the
            // third Medical pick triggers it and the fourth does not.
            if (selectedOptions[type] == optionsToPressure)
            {
                // Delayed by the clue sound's length, so the pressure cue starts after that sound
                // ends.
                pressureSource.PlayDelayed(clueSource.clip.length);
                indicator.DOPunchScale(Vector3.one * punchPower, punchTime).SetDelay(clueSource.clip.length);
            }
        }
        else   
            selectedOptions[type] = 1;

        if (CurPressureCount == pressureCount && ! HasPressureOption(ClueType.Medical) && ! HasPressureOption(ClueType.Loneless) && ! HasPressureOption(ClueType.Money))
        {
            pressureSource.Play();
            selectedOptions[ClueType.AllClues] = optionsToPressure;
            indicator.DOPunchScale(Vector3.one * punchPower, punchTime);
        }
    }

    /// <summary>
    /// Same tally as SetOptionButton for a name and type given by the caller, leaving the panel and
    /// time scale untouched.
    /// </summary>
    public void SetOption(string name, ClueType type)
    {
        selectedClues[name] = type;
        clueSource.Play();
        CurPressureCount++;
       if ( selectedOptions.ContainsKey(type))
        {
            selectedOptions[type]++;
            if (selectedOptions[type] == optionsToPressure)
            {
                pressureSource.PlayDelayed(clueSource.clip.length);
                indicator.DOPunchScale(Vector3.one * punchPower, punchTime).SetDelay(clueSource.clip.length);
            }
        }
        else   
            selectedOptions[type] = 1;

        if (CurPressureCount == pressureCount && ! HasPressureOption(ClueType.Medical) && ! HasPressureOption(ClueType.Loneless) && ! HasPressureOption(ClueType.Money))
        {
            pressureSource.Play();
            selectedOptions[ClueType.AllClues] = optionsToPressure;
            indicator.DOPunchScale(Vector3.one * punchPower, punchTime);
        }
    }

    /// <summary>
    /// True only when the named clue was recorded with exactly this category.
    /// </summary>
    public bool SelectedOption(string name, ClueType selected)
    {
        if ( !selectedClues.ContainsKey(name))
            return false;

        return selectedClues[name] == selected;
    }

    public bool FoundClue(string name)
    {
        return selectedClues.ContainsKey(name);
    }

    public ClueType? SelectedClue(string name)
    {
        if ( ! FoundClue(name))
            return null;
        
        return selectedClues[name];
    }

    public void Show(LookableItem item)
    { 
        // A timeScale of zero freezes scaled-time gameplay while the panel is open.
        Time.timeScale = 0f;
        IsOpened = true;
        nameText.text = item.itemName;
        variant1.text = item.commentVariant1;
        variant2.text = item.commentVariant2;
        group.Show();
        currentItem = item;
    }

    public void Hide()
    {
        // Returning early when closed keeps a second call from invoking onSelect again or moving
        // the camera.
        if ( ! IsOpened)   
            return;
        Time.timeScale = 1f;
        IsOpened = false;
        currentItem.Ignore = true;
        currentItem.onSelect.Invoke();
        group.Hide();
        EventSystem.current.SetSelectedGameObject(null);
        // Returns to the selected LookingHandler's point if there is one, otherwise moves the
        // camera back to the player.
        if (LookingHandler.Selected != null)
            LookingHandler.Selected.ReturnToPoint();
        else
            cameraMover.MoveToPlayer();
    }

}
