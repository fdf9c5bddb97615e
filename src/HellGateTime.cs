/*
 * Counts down a stored number of seconds once per real second, shows it as HH:MM:SS and posts
 * HellOpenTime when it reaches zero. The HellTime getter rereads the encrypted preference on each
 * access and the setter writes it back, so the stored value drives the loop. isOnTimer follows
 * whether time remains, and the label shows a localized text at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AvoEx;

public class HellGateTime : MonoBehaviour
{
    public Text hellgateTimeText;

    public bool isOnTimer;

    private int hellTime;

    public int HellTime
    {
        get 
        {
            hellTime = EncryptPrefs.GetInt("HellTimer", 0);
            return hellTime;
        }
        set 
        {
            hellTime = value;
            // Only the stored value is clamped. The field, the running flag and the label use the
            // value as given.
            value = Mathf.Clamp(value, 0, 99999999);
            EncryptPrefs.SetInt("HellTimer", value);
            if(hellTime>0)
            {
                isOnTimer = true;
                // For example, 59 shows 00:00:59.
                hellgateTimeText.text = (hellTime / 3600).ToString("D2") + ":"
                + ((hellTime % (3600)) / 60).ToString("D2") + ":"
                + ((hellTime % (3600)) % 60).ToString("D2");
            }
            else
            {
                isOnTimer = false;
                hellgateTimeText.text = LocalizeManager.GetText(109);
            }
        }
    }

    public void OnHellGateTime(int tHellTime)
    {
        HellTime = tHellTime;
        StartCoroutine(HellGateTimeCoroutine());
    }

    IEnumerator HellGateTimeCoroutine()
    {
        // Each check rereads the stored count, so an outside change to the preference changes the
        // countdown.
        while (HellTime > 0)
        {
            yield return new WaitForSecondsRealtime(1);
            HellTime--;
        }

        // HellGateManager listens for this event and grants a free reward.
        EventManager.Instance.EventPost(EVENT_TYPE.HellOpenTime, this, null);
        // Clears the data manager's stored gate time string once the countdown is over.
        DataManager.instance.HellGateTimeWithString = string.Empty;
    }
}
