/*
 * Loads the MainApp scene alone, replacing all scenes now loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public void BackToMainMenu()
    {
        SceneManager.LoadScene("MainApp");
    }
    

}
