/*
 * Passes its item asset to each listed boundary marker at start, and exposes the markers, the
 * asset and its id to the photo scoring.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] private ScriptableItem scriptableItem;
    [SerializeField] private List<ItemBoundary> boundaries;

    void Start()
    {
        foreach (var boundary in boundaries)
        {
            boundary.SetItem(scriptableItem);
        }
    }

    public List<ItemBoundary> GetBoundaries()
    {
        return boundaries;
    }

    public int GetItemId()
    {
        // A missing asset gives id 0.
        return scriptableItem == null ? 0 : scriptableItem.GetId();
    }

    public ScriptableItem GetScriptableItem()
    {
        return scriptableItem;
    }
}
