/*
 * A marker point of an item, holding the asset its owning item assigns at start.
 */
using UnityEngine;

public class ItemBoundary : MonoBehaviour
{
    private ScriptableObject item;

    public ScriptableObject GetItem()
    {
        return item;
    }

    public void SetItem(ScriptableObject item)
    {
        this.item = item;
    }
}
