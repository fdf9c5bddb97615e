/*
 * On Awake, decides whether the system language is one of 19 listed ones; if it is, Start shows
 * the popup until the player accepts. The check mark toggles the accept button, and accepting
 * stores the PlayerPrefs key GDPRPopUp as 1 so the popup stays hidden afterwards.
 */
using UnityEngine;

public class PolicyPopup : MonoBehaviour
{
    SystemLanguage language;
    public GameObject checkObj, acceptBt;
    public GameObject PopupObj;
    public bool isNeedToShow = true;

    private void Awake()
    {
        language = Application.systemLanguage;

        switch(language)
        {
            case SystemLanguage.Danish:
            case SystemLanguage.Dutch:
            case SystemLanguage.Estonian:
            case SystemLanguage.Finnish:
            case SystemLanguage.French:
            case SystemLanguage.German:
            case SystemLanguage.Greek:
            case SystemLanguage.Hungarian:
            case SystemLanguage.Italian:
            case SystemLanguage.Latvian:
            case SystemLanguage.Lithuanian:
            case SystemLanguage.Polish:
            case SystemLanguage.Portuguese:
            case SystemLanguage.Romanian:
            case SystemLanguage.Slovak:
            case SystemLanguage.Slovenian:
            case SystemLanguage.Spanish:
            case SystemLanguage.Swedish:
            case SystemLanguage.Bulgarian:
                isNeedToShow = true;
                break;
            default:
                isNeedToShow = false;
                break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (isNeedToShow)
        {
            // A missing key reads as 0, so the popup shows on the first launch.
            if (PlayerPrefs.GetInt("GDPRPopUp", 0) == 0)
            {
                this.PopupObj.SetActive(true);
            }
            else
            {
                this.PopupObj.SetActive(false);
            }
        }
        else
        {
            this.PopupObj.SetActive(false);
        }
    }

    public void OnClick()
    {
        // The button follows the check mark, which is read after the toggle; if the popup's parent
        // were inactive, activeInHierarchy would be false and the button would stay hidden.
        checkObj.SetActive(!checkObj.activeInHierarchy);
        acceptBt.SetActive(checkObj.activeInHierarchy);
    }

    public void AcceptBtn()
    {
        // Saved to PlayerPrefs, so Start hides the popup on every later launch even when
        // isNeedToShow is true.
        PlayerPrefs.SetInt("GDPRPopUp", 1);
        PopupObj.SetActive(false);
    }
}
