/*
 * Grants a coin bonus once per calendar date in each of three local-time windows. Awake sets the
 * bonus size from the average attribute level. Start then picks the window that holds the current
 * hour. If the date stored for that window differs from today, it pays out, stores today's date
 * and saves.
 */
using System;
using AvoEx;
using UnityEngine;

public class DailyReward : MonoBehaviour
{
    public int reward = 100;

    private void Awake()
    {
        // Sums the level of every AttributeType by casting each index to the enum. Integer
        // division then truncates the average, so levels 3, 4 and 4 give 11 / 3 = 3.
        int count = 0;
        int type_cnt = Enum.GetNames(typeof(AttributeType)).Length;
        for (int i = 0; i < type_cnt; i++)
        {
            count += DataManager.instance.GetAttributeLevel((AttributeType)(i));
        }
        count /= type_cnt;

        // The average level indexes the CriticalPower price list, and that price times five
        // becomes the bonus.
        reward = DataManager.instance.PriceDic[AttributeType.CriticalPower.ToString()][count] * 5;
    }

    void Start()
    {     
        Debug.Log("Hour : " + DateTime.Now.Hour);
        // The windows run 13–15, 19–21 and 6–9 by local hour, with the upper bound excluded. Each
        // window passes its own index, so each can pay once per date.
        if(DateTime.Now.Hour >= 13 && DateTime.Now.Hour < 15)
        {
            if(IsFirstInHotTime(0)) {
                PushReward(0);
            }                
        }

        else if (DateTime.Now.Hour >= 19 && DateTime.Now.Hour < 21)
        {
            if (IsFirstInHotTime(1))
            {
                PushReward(1);
            }
        }

        else if(DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 9)
        {
            if (IsFirstInHotTime(2))
            {
                PushReward(2);
            }
        }
    }

    private void PushReward()
    {        
        WarningCanvas.instance.OnMessage(string.Format(LocalizeManager.GetText(114), reward));
        DataManager.instance.Coin += reward;

        EncryptPrefs.SetString("DailyReward", DateTime.Now.Date.ToString());
    }

    private void PushReward(int index)
    {
        // Shows localized text 114 with the reward amount, adds the coins and records today's date
        // under this window's index. The save coroutine then persists the change.
        WarningCanvas.instance.OnMessage(string.Format(LocalizeManager.GetText(114), reward));
        DataManager.instance.Coin += reward;

        DataManager.instance.SetHotTimeData(index, DateTime.Now.Date.ToString());
        StartCoroutine(OptionManager.SaveCoroutine(false));
    }

    private bool IsFirstInDay()
    {
        return !EncryptPrefs.GetString("DailyReward", string.Empty).Equals(DateTime.Now.Date.ToString());
    }

    private bool IsFirstInHotTime(int index)
    {
        // Compares the stored string with today's date formatted the same way, so any other stored
        // value counts as not yet claimed today.
        return !DataManager.instance.GetHotTimeData(index).Equals(DateTime.Now.Date.ToString());
    }
}
