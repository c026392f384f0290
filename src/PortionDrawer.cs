/*
 * A serializable record of one level portion. It keeps the portion, its feature string and the
 * type names of its items as strings, all filled by the constructor. Both counters start at zero
 * and are not changed here.
 */
using TalroDor.Internal;
using System.Collections.Generic;
using UnityEngine;
using Lean.Pool;
using System;

[System.Serializable]
public class PortionDrawer
{
    /// <summary>
    /// This is true when the list is empty, not when it is null.
    /// </summary>
    private bool itemsIsNull { get { return items.Count == 0; } }

    [SerializeField] public LevelPortion portion;
    [HideInInspector] public int portionUsedCountSoFar = 0;


    [SerializeField] public string feature;

    [HideInInspector] public int featureUsedCountSoFar = 0;
    [SerializeField] public List<string> items = new List<string>();

    public PortionDrawer(LevelPortion portion)
    {
        this.portion = portion;
        this.feature = portion.PORTION_FEATURE.value;
        this.items = new List<string>();

        foreach (Item item in portion.getLevelPortionItems())
        {
            this.items.Add(item.itemType.ToString());
        }
    }
}
