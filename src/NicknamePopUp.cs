/*
 * Shows the nickname popup to first-time players once OptionManager allows it; SetNickNameDone
 * marks setup as finished and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NicknamePopUp : MonoBehaviour
{
    public GameObject nicknamePopUpObj;

    IEnumerator Start()
    {
        // Checks every frame until the flag turns true; if it never does, the popup is left as it
        // is.
        yield return new WaitUntil(() => OptionManager.isRealFirstTimePlayer);
        if (DataManager.instance.IsFirstTimePlay)
        {
            Debug.Log("Need to set a new nickname");
            nicknamePopUpObj.SetActive(true);
        }
        else
        {
            Debug.Log("Aleady has a nickname");
            nicknamePopUpObj.SetActive(false);
        }
    }
    public void SetNickNameDone()
    {
        DataManager.instance.IsFirstTimePlay = false;
        StartCoroutine(OptionManager.SaveCoroutine(onMsg: false));

        if (Application.systemLanguage.Equals(SystemLanguage.Japanese))
        {
            // On a Japanese system language only, adds 2000 coins and shows text 137 formatted
            // with that amount.
            int gotCoin = 2000;
            WarningCanvas.instance.OnMessage(string.Format(LocalizeManager.GetText(137), gotCoin));
            DataManager.instance.Coin += gotCoin;
        }
    }
}
