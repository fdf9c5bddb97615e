/*
 * Keeps one setup object alive across scenes: the first instance survives scene loads, and later
 * copies destroy themselves. On start it plays the first background track, caps the frame rate at
 * 60, keeps the screen awake, applies the saved volume and shows the "notice" popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using IgaworksUnityAOS;
using AvoEx;

public class ProjectBaseSetting : MonoBehaviour
{
    public static ProjectBaseSetting instance;

    private void Awake()
    {
        if (instance)
        {
            // Destroying the duplicate in Awake means its Start never runs, so the setup in Start
            // is applied only once.
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.bgmAss[0].Play();
        }

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AudioListener.volume = EncryptPrefs.GetFloat("AudioVolume", 1f);

        // 라이브옵스 실행
        IgaworksUnityPluginAOS.LiveOps.showPopUp("notice");
    }
}
