using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; scripts reading it in Start or later rely on this object existing in the first
    /// loaded scene.
    /// </summary>
    public static AudioManager INSTANCE;
    
    private const string AUDIO_PREFS = "AUDIO_PREFS";

    [SerializeField] private float soundVolume = 0.5f;
    [SerializeField] private AudioSource cameraSource;
    [SerializeField] private AudioSource bgMusicSource;
    public void Awake()
    {
        // A reload of the first scene brings another manager; the one kept across loads stays.
        if (INSTANCE != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        INSTANCE = this;
        // The stored value is restored into both sources too.
        soundVolume = PlayerPrefs.GetFloat(AUDIO_PREFS, 0.5f);
        cameraSource.volume = soundVolume;
        bgMusicSource.volume = soundVolume;
        bgMusicSource.Play();
    }

    public void SetSoundVolume(float volume)
    {
        // Saved immediately so the choice survives a quit without a clean shutdown.
        PlayerPrefs.SetFloat(AUDIO_PREFS, volume);
        PlayerPrefs.Save();
        
        soundVolume = volume;
        cameraSource.volume = volume;
        bgMusicSource.volume = volume;
    }

    public float GetSoundVolume()
    {
        return soundVolume;
    }

    public void PlayCameraSnap()
    {
        cameraSource.Play();
    }

}
