/*
 * Menu buttons that start the tutorial once a name is typed, move on to the game, quit, and toggle
 * sound through the audio manager while keeping the toggle label in step.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] TMP_InputField typeNameButton;
    [SerializeField] private TMP_Text soundToggleBtnText;
    private void Start()
    {
        if (soundToggleBtnText == null)
        {
            return;
        }

        // The label names the action a press would take, so audible sound offers to turn it off.
        if (AudioManager.INSTANCE.GetSoundVolume() > 0.1f)
        {
            soundToggleBtnText.text = "Sounds OFF";
        }
        else
        {
            soundToggleBtnText.text = "Sounds ON";
        }
    }

    public void LoadLevel()
    {
        // Nothing happens until a name is entered; the name is kept on the shared scene manager.
        if (typeNameButton.text == "")
        {
            return;
        }
        
        MainSceneManager.INSTANCE._instagramname = typeNameButton.text;
        MainSceneManager.INSTANCE.LoadTutorialLevel();
        
    }
    public void LoadIngamescene()
    {
        MainSceneManager.INSTANCE.LoadLevel();
    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void ChangeAppVolume()
    {
        // Any positive volume counts as on: it drops to 0, otherwise it returns to 0.5.
        if (AudioManager.INSTANCE.GetSoundVolume() > 0)
        {
            AudioManager.INSTANCE.SetSoundVolume(0f);
        }
        else
        {
            AudioManager.INSTANCE.SetSoundVolume(0.5f);
        }
        
        if (AudioManager.INSTANCE.GetSoundVolume() > 0.1f)
        {
            soundToggleBtnText.text = "Sounds OFF";
        }
        else
        {
            soundToggleBtnText.text = "Sounds ON";
        }
    }

}
