/*
 * Shows the remaining time of one coin buff. It refreshes once per real-time second and destroys
 * its object when the time reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinBuffIcon : MonoBehaviour
{
    public int index;
    public Text xText;
    public Text timeText;
    public Image image;

    void Start()
    {
        StartCoroutine(TimeCoroutine());
    }

    IEnumerator TimeCoroutine()
    {
        while (true)
        {
            if (DataManager.instance.GetCoinBuffTime(index) <= 0)
            {
                Destroy(gameObject);
                yield break;
            }
            timeText.text = GetTimeStr(DataManager.instance.GetCoinBuffTime(index));

            yield return new WaitForSecondsRealtime(1f);
        }
    }
    string GetTimeStr(int timeNum)
    {
        // Minutes and zero-padded seconds: 125 shows as "2:05".
        return (timeNum / 60) + ":" + (timeNum % 60).ToString("D2");
    }
}
