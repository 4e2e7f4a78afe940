/*
 * Asset for a trend: the category it rewards, its task texts, and the set of item ids already
 * photographed while it is active.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableTrend", menuName = "Scriptable Objects/Scriptable Trend", order = 2)]
public class ScriptableTrend : ScriptableObject
{
    [SerializeField, Tooltip("Choose NONE for nothing and multiple items")] private Category trendCategory;
    [SerializeField, TextArea] private string taskName;
    [SerializeField, TextArea] private string taskDescription;
    /// <summary>
    /// Runtime only; the photo code adds ids through the returned set itself, and SetTrend empties
    /// it when the trend starts.
    /// </summary>
    private HashSet<int> usedItems = new HashSet<int>();

    public Category GetTrendCategory()
    {
        return trendCategory;
    }

    public string GetTaskName()
    {
        return taskName;
    }

    public string GetTaskDescription()
    {
        return taskDescription;
    }

    public HashSet<int> GetUsedItems()
    {
        return usedItems;
    }

    public void ClearUsedItems()
    {
        usedItems.Clear();
    }
}
