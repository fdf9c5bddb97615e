using UnityEngine;

/// <summary>
/// Upgrade screen tutorial: its overlay shows on the first visit only. FrameCanvas closes it with
/// the O or X button.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    static TutorialManager instance;
    public static TutorialManager Instance { get { return instance; } }

    public GameObject selectModeTutoObj;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bool isFirst = PlayerPrefs.GetInt(Cons.TutorialKey, 0) == 0;
        selectModeTutoObj.SetActive(isFirst);
        if (isFirst)
            PlayerPrefs.SetInt(Cons.TutorialKey, 1);
    }
}
