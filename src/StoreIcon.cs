/*
 * Describes one store item, read by StoreManager to fill the info panel and to buy. Coin buff and
 * ad coin buff icons run a coroutine that redraws their remaining-time text once per real-time
 * second. Case icons do nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreIcon : MonoBehaviour
{
    public enum ProductType
    {
        CoinBuff,
        Case,
        CoinBuff_Ads
    };

    public ProductType type;
    public int productIndex;
    public int typeIndex;
    public int price;
    public string titleStr;
    public string detailStr;

    // Coin buff
    public string defaultTimeText;
    public Text timeText;

    // Case
    public int caseNameLocalizeIndex;

    private void Start()
    {
        switch (type)
        {
            case ProductType.CoinBuff:
            case ProductType.CoinBuff_Ads:

                StartCoroutine(TimeTextUpdateCoroutine());
                break;

            case ProductType.Case:

                break;

            default:

                break;
        }
    }

    private IEnumerator TimeTextUpdateCoroutine()
    {
        while (true)
        {
            TimeTextUpdate();

            // The real-time wait keeps the timer updating even when timeScale is 0.
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    private void TimeTextUpdate()
    {
        // Zero or negative remaining time shows the default text in red; otherwise the formatted
        // time is shown in cyan.
        if (DataManager.instance.GetCoinBuffTime(typeIndex) <= 0)
        {
            timeText.text = defaultTimeText;
            timeText.color = Color.red;
        }
        else
        {
            timeText.text = GetTimeStr(DataManager.instance.GetCoinBuffTime(typeIndex));
            timeText.color = Color.cyan;
        }
    }

    /// <summary>
    /// Splits the value by 60 into a whole part and a two-digit remainder. For example, 125 gives
    /// "2:05", and 3700 gives "61:40" with no hours field.
    /// </summary>
    private string GetTimeStr(int timeNum)
    {
        return (timeNum / 60) + ":" + (timeNum % 60).ToString("D2");
    }
}
