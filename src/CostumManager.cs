/*
 * Tracks the selected costume, shows its indicator text on a label, and keeps a set of blocked
 * costumes that IsCostumAvailable checks. Awake collects every CostumChanger in the scene,
 * inactive ones included. SetCostume stores the value, rewrites the label, then calls Indicate on
 * each changer and on the setter.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CostumManager : MonoBehaviour
{
    [Serializable]
    private class CostumType
    {
        public string indicator;
    }

    [SerializeField]
    private CostumType[] costumes;
    [SerializeField]
    private TMP_Text text;
    [SerializeField]
    private string textPrefix;
    private CostumChanger[] changers;
    [SerializeField]
    private RecruterCostumSetter costumSetter;

    /// <summary>
    /// Blocked costumes. Adding one twice has no extra effect, and nothing here ever removes an
    /// entry.
    /// </summary>
    private HashSet<CostumeType> anger = new HashSet<CostumeType>();

    private CostumeType current;
    public CostumeType UsedCostum => current;

    private void Awake()
    {
        changers = FindObjectsByType<CostumChanger>(FindObjectsInactive.Include, FindObjectsSortMode.None);
    }

    public void BlockCostume(CostumeType id)
    {
        anger.Add(id);
    }

    public bool IsCostumAvailable(CostumeType id) => !anger.Contains(id);
    
    public void Init()
    {
        SetCostume(CostumeType.Default);
    }

    public void SetCostume(CostumeType id)
    {
        current = id;
        // The enum value is used directly as an array index, so costumes needs an entry at every
        // CostumeType integer value.
        text.text = textPrefix + costumes[(int)id].indicator;
        // If this runs before Awake, the return also skips costumSetter.Indicate, not just the
        // changers.
        if (changers == null) return;
        foreach (CostumChanger changer in changers)
        {
            changer.Indicate();
        }

        costumSetter.Indicate();
    }
}
