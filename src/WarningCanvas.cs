/*
 * Keeps one warning canvas alive across scenes, with two panels: panelObj for plain messages and
 * panelObj2 for messages with a button. OnMessage shows a message in the localized font,
 * OffMessage hides both panels, and CheckWarning closes a panel and tells the caller to ignore the
 * input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WarningCanvas : MonoBehaviour
{
    public static WarningCanvas instance;

    public GameObject panelObj;
    public GameObject panelObj2;
    public Text text;
    public Text text2;

    void Awake()
    {
        // When a copy arrives with a new scene, it destroys itself and the first instance stays.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void OnMessage(string msg)
    {
        text.font = LocalizeManager.Instance.UseFont;
        text.text = msg;
        panelObj.SetActive(true);
    }

    /// <summary>
    /// A call with one argument resolves to the one-parameter overload, so this overload runs only
    /// when the bool is passed.
    /// </summary>
    public void OnMessage(string msg, bool hasButton = false)
    {
        if (hasButton)
        {
            text2.font = LocalizeManager.Instance.UseFont;
            text2.text = msg;
            panelObj2.SetActive(true);
        }
        else
        {
            OnMessage(msg);
        }
    }


    public void OffMessage()
    {
        panelObj2.SetActive(false);
        panelObj.SetActive(false);
    }

    public bool CheckWarning
    {
        get
        {
            if (instance.panelObj.activeInHierarchy || instance.panelObj2.activeInHierarchy)
            {
                if (FrameCanvas.instance.SceneName.Equals("Home"))
                    instance.panelObj2.SetActive(false);
                else
                    instance.panelObj.SetActive(false);

                return true;
            }
            return false;
        }
    }
}
