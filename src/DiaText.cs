/*
 * Shows the player's diamond count in a UI Text, drawn once on Start and redrawn whenever
 * DataManager posts DiaChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiaText : MonoBehaviour, IListener
{
    Text diaText;

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null) {
        switch (eventType) {
            case EVENT_TYPE.DiaChange:
                Changetext();
                break;
            default:
                break;
        }

    }

    void Awake() {
        diaText = GetComponent<Text>();
    }

    void Start() {
        EventManager.Instance.AddListener(EVENT_TYPE.DiaChange, this);

        Changetext();
    }

    void Changetext() {
        // "N0" adds group separators with no decimals, so 12345 shows as 12,345 in English
        // locales.
        diaText.text = DataManager.instance.Dia.ToString("N0");
    }
}
