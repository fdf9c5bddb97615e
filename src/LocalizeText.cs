/*
 * A button switches the game language to the one set in the inspector, and text labels fill in
 * their localized string and font.
 */
using UnityEngine;
using UnityEngine.UI;
using AvoEx;


public class LanguageChangeBtn : MonoBehaviour
{
    public SystemLanguage language;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            OptionManager.instance.ChangeLanguage(language);
        });
    }
}

public class LocalizeText : MonoBehaviour
{
    public int index;

    /// <summary>
    /// Runs on every enable, so a label shown again after a language change picks up the new text.
    /// It is skipped when LocalizeManager has no instance.
    /// </summary>
    private void OnEnable()
    {
        if (LocalizeManager.Instance)
        {
            GetComponent<Text>().font = LocalizeManager.Instance.UseFont;
            GetComponent<Text>().text = LocalizeManager.GetText(index);
        }
    }
}
