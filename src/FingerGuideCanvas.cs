using UnityEngine;

/// <summary>
/// Persistent canvas holding the finger guide that points at the buttons while a panel is open.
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
