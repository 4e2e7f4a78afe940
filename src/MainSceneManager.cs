/*
 * Shared game state that the menu, photo and trend scripts read and write through the static
 * INSTANCE, plus scene switching that loads scenes additively beside its own scene and unloads the
 * one being left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneManager : MonoBehaviour
{

    public static MainSceneManager INSTANCE;
    public string _instagramname;
    public bool phototaken;
    public bool _globalPause;
    public float _followers;
    public float _newfollowers;
    public int _mylikesonpost;
    public ScriptableTrend trendstuff;
    public float _trendend;

    private void Awake()
    {
        INSTANCE = this;
        // Additive loading keeps this object's scene loaded, so its state persists.
        SceneManager.LoadScene("MainMenu",LoadSceneMode.Additive);
    }
    
    public void LoadTutorialLevel()
    {
        
        SceneManager.LoadScene("Tutorial", LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("MainMenu");
    }
    public void LoadLevel()
    {
        SceneManager.LoadScene("InGame", LoadSceneMode.Additive);
        SceneManager.LoadScene("UIScene", LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync("Tutorial");
    }
}
