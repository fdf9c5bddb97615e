/*
 * Shows the saved level of one AttributeType as "Lv. N" in a child Text and refreshes it whenever
 * an Upgrade event is posted. The level is read from encrypted prefs keyed by the type's name.
 * Awake also loads the localized title and end strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttributeIcon : MonoBehaviour, IListener
{

    public AttributeType type;

    Text levelText;

    public int localizeIndex;
    public int localizeIndex2;

    public string titleStr;
    public string detailStr;
    public string endStr;

    void Awake()
    {
        levelText = GetComponentInChildren<Text>();
        titleStr = LocalizeManager.GetText(localizeIndex);
        endStr = LocalizeManager.GetText(localizeIndex2);
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.Upgrade, this);
        LevelUpdate();
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        LevelUpdate();
    }

    public int GetCurrentLevel { 
        get {
            // Returns 0 when no level has been saved under this key.
            return AvoEx.EncryptPrefs.GetInt(type.ToString(), 0);
        }
    }
    public int CurrentPrice
    {
        get
        {
            // The price table row is the type name and the column is the current level, so level 0
            // reads the first entry.
            return DataManager.instance.PriceDic[type.ToString()][GetCurrentLevel];
        }
    }

    public void UpgradeLevel()
    {
        int level = AvoEx.EncryptPrefs.GetInt(type.ToString(), 0);
        // This only writes the new level and posts no Upgrade event, so the shown text changes
        // only when some caller posts one.
        AvoEx.EncryptPrefs.SetInt(type.ToString(), level + 1);
    }
    void LevelUpdate()
    {
        levelText.text = "Lv. " + GetCurrentLevel;
    }
}
