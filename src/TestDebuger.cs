/*
 * Logs the player name kept on the shared scene manager at start.
 */
using UnityEngine;

public class TestDebuger : MonoBehaviour
{
    void Start()
    {
        Debug.Log(MainSceneManager.INSTANCE._instagramname);
    }
    
}
