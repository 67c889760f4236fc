/*
 * Holds the sound and music volumes, loading them into the sliders on Awake and then copying the
 * slider values back and saving them to PlayerPrefs every frame. Instance finds the scene's
 * SettingsManager or, when there is none, creates a GameObject carrying one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using LANRIDOR;

public class SettingsManager : MonoBehaviour
{
    static SettingsManager instance;

    public static SettingsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingsManager>();
                if (!instance)
                {
                    GameObject manager = new GameObject("SettingsManager", typeof(SettingsManager));
                    instance = manager.GetComponent<SettingsManager>();
                }
            }

            return instance;
        }
    }

    [Header("GUI")]
    public Slider soundSlider;
    public Slider musicSlider;

    [Header("Sounds")]
    public AudioSource[] soundEffects;
    public AudioSource music;

    public float soundVolume = 1f;
    public float musicVolume = 1f;


    void Awake()
    {
        LoadPlayerPrefs();
    }

    void Update()
    {
        soundVolume = soundSlider.value;
        musicVolume = musicSlider.value;

        PlayerPrefs.SetFloat("soundVolume", soundVolume);
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
    }

    void LoadPlayerPrefs()
    {
        // 1 is used when nothing has been saved yet; the sliders are set from these values, so
        // they open at the saved volumes.
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 1f);
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 1f);

        soundSlider.value = soundVolume;
        musicSlider.value = musicVolume;
    }
}
