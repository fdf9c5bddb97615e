/*
 * One button in the case shop. Start shows it as equipped, owned or for sale, based on
 * DataManager. A click either buys the case with dia if the player can pay, or equips an owned
 * case and posts CaseChange. Every case button then updates its equipped label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseBtn : MonoBehaviour, IListener
{
    public Button btn;
    public int index;
    public Text priceText;
    public GameObject diaIcon;
    public GameObject equipTextObj;
    public GameObject equipBtnTextObj;

    // Start is called before the first frame update
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.CaseChange, this);
        btn.onClick.AddListener(OnClickBtn);

        // An equipped case takes priority over its stored purchase state.
        if(DataManager.instance.FrameIndex == index)
        {
            EquipState();
            return;
        }

        // Any other state keeps the layout set up in the prefab.
        switch (DataManager.instance.GetCaseState(index))
        {
            case (int)CaseState.Cannot:
                OffState();
                break;
            case (int)CaseState.Buyed:
                HasState();
                break;
            default:
                break;
        }
    }

    void OffState()
    {
        // The price comes from the Case row of the price table, at this button's index.
        priceText.text = DataManager.instance.PriceDic[AttributeType.Case.ToString()][index].ToString();
        diaIcon.SetActive(true);
        priceText.gameObject.SetActive(true);

        equipTextObj.gameObject.SetActive(false);

        equipBtnTextObj.SetActive(false);
    }

    void HasState()
    {
        diaIcon.SetActive(false);
        priceText.gameObject.SetActive(false);

        equipTextObj.SetActive(false);

        equipBtnTextObj.SetActive(true);
    }

    void EquipState()
    {
        diaIcon.SetActive(false);
        priceText.gameObject.SetActive(false);

        equipTextObj.SetActive(true);

        equipBtnTextObj.SetActive(true);
    }

    public void OnClickBtn()
    {
        switch (DataManager.instance.GetCaseState(index))
        {
            case (int)CaseState.Cannot:
                // Buying takes the dia and marks the case as owned, but does not equip it; a
                // second click equips it.
                if(DataManager.instance.Dia >= DataManager.instance.PriceDic[AttributeType.Case.ToString()][index])
                {
                    DataManager.instance.Dia -= DataManager.instance.PriceDic[AttributeType.Case.ToString()][index];

                    DataManager.instance.SetCaseState(index);
                    
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.rasingAs.Play();
                    }

                    HasState();
                }
                else
                {
                    WarningCanvas.instance.OnMessage("You need more dia!");
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.wrongAs.Play();
                    }
                }

                break;
            default:
                // Any owned state equips on click: it saves FrameIndex and posts CaseChange with
                // this button as the sender.
                DataManager.instance.FrameIndex = index;
                EventManager.Instance.EventPost(EVENT_TYPE.CaseChange, this);
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.clickAss[1].Play();
                }
                break;
        }
    }
    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.CaseChange:
                // Only the sender shows the equipped label; the other buttons hide it and keep
                // their equip button text.
                equipTextObj.SetActive(sender.Equals(this));
                break;
            default:
                break;
        }
    }
}
