using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent canvas holding the finger guide that points at the buttons while a menu panel is
/// open.
/// </summary>
public class FingerGuideCanvas : MonoBehaviour
{
    public static FingerGuideCanvas instance;

    public GameObject fingerGuideObj;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The panels the guide points at close on a scene change, so the guide closes with them.
        SceneManager.activeSceneChanged += (a, b) =>
        {
            if (instance == this)
                OffFingerGuide();
        };
    }

    public void OnFingerGuide()
    {
        if (fingerGuideObj)
            fingerGuideObj.SetActive(true);
    }

    public void OffFingerGuide()
    {
        if (fingerGuideObj)
            fingerGuideObj.SetActive(false);
    }
}
