using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how long until the ad coin buff may be taken again. DataManager counts Cool down once a
/// second; an empty text means the buff can be taken.
/// </summary>
public class AdsBuffCoolText : MonoBehaviour
{
    /// <summary>
    /// Seconds until the ad coin buff may be taken again.
    /// </summary>
    public static int Cool;

    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        if (text)
            text.text = Cool > 0 ? (Cool / 60) + ":" + (Cool % 60).ToString("D2") : string.Empty;
    }
}
