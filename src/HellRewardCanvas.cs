/*
 * Shows one rolled hell gate reward and applies it when dismissed. ShowReward picks the icon from
 * the manager's sprite list by enum value, and stores the current attribute value plus the rise.
 * It then shows the rise as a percentage. OffReward plays a sound, hands the type and stored total
 * to HellGateManager.PushAttribute and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HellRewardCanvas : MonoBehaviour
{
    public Image iconImg;
    public Text rewardValueText;

    float rewardValue;

    AttributeType atType;

    public GameObject rewardPanel;

    public float RewardValue
    {
        get
        {
            return rewardValue;
        }
        set
        {
            rewardValue = value;
        }
    }

    public AttributeType AtType
    {
        get
        {
            return atType;
        }
        set
        {
            atType = value;
            // The sprite is looked up by enum value, so the icon list must follow the
            // AttributeType order.
            iconImg.sprite = HellGateManager.Instance.attributeIconList[(int)value];
        }
    }

    public void ShowReward(AttributeType tType, float value)
    {
        Debug.Log("짜잔! 받은 속성 : " + tType.ToString());

        AtType = tType;
        // For a current value of 0.10 and a rolled 0.03, 0.13 is stored and later pushed as the
        // new total.
        RewardValue = DataManager.instance.GetHellGateDataByType(tType) + value;
        // F1 keeps one decimal, so 0.0345 shows as +3.5%.
        rewardValueText.text = string.Format("+{0}%", (value * 100).ToString("F1"));
        rewardPanel.SetActive(true);
    }

    public void OffReward()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.itemFromHellAs.Play();
        }
        HellGateManager.Instance.PushAttribute(AtType, RewardValue);
        rewardPanel.SetActive(false);
    }
}
