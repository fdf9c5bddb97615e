/*
 * Shows the stored coin count with thousands separators. It updates on CoinChange events and also
 * polls once per scaled second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinText : MonoBehaviour, IListener
{
    Text coinText;

    void Awake()
    {
        coinText = GetComponent<Text>();
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.CoinChange, this);

        Changetext();

        StartCoroutine(CheckCoinCoroutine());
    }

    void Changetext()
    {
        // For example, 12345 formats with a group separator, such as 12,345.
        coinText.text = DataManager.instance.Coin.ToString("N0");
    }

    IEnumerator CheckCoinCoroutine()
    {
        while (true)
        {
            Changetext();
            // A scaled wait stops while timeScale is 0; CoinChange events still update the text
            // then.
            yield return new WaitForSeconds(1f);
        }
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.CoinChange:
                Changetext();
                break;
            default:
                break;
        }
    }
}
