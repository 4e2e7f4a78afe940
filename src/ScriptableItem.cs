/*
 * Asset for one photographable item: its id, its category, texts for a good or failed shot, and
 * multipliers applied to its likes and follower gains.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableItem", menuName = "Scriptable Objects/Scriptable Item", order = 1)]
public class ScriptableItem : ScriptableObject
{
    /// <summary>
    /// Must be unique among items in a scene, since the photo code keys a dictionary by it.
    /// </summary>
    [SerializeField] private int id;
    [SerializeField] private Category category;
    [TextArea(4, 10)] [SerializeField] private string successDescription;
    [TextArea(4, 10)] [SerializeField] private string failDescription;
    [SerializeField] private int minFollowersToAppear;
    /// <summary>
    /// A factor on base likes; 1 leaves them unchanged and 2 doubles them.
    /// </summary>
    [SerializeField] private float likesModifier = 1f;
    [SerializeField] private float followersModifier = 1f;

    public int GetId()
    {
        return id;
    }

    public Category GetCategory()
    {
        return category;
    }

    public string GetSuccessDescription()
    {
        return successDescription;
    }

    public string GetFailedDescription()
    {
        return failDescription;
    }

    public float GetLikesModifier()
    {
        return likesModifier;
    }

    public float GetFollowerModifier()
    {
        return followersModifier;
    }
}
