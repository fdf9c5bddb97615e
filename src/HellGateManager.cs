/*
 * Runs the hell gate screen: a single instance builds one panel per attribute, sells a reward for
 * coins and grants one free reward when the gate timer ends. A reward picks a random attribute and
 * a 1–5% increase, and shows it on HellRewardCanvas. When the player dismisses that canvas, it
 * calls PushAttribute back to update the matching panel. A separate server time request compares
 * the device clock with the server clock, and on a mismatch it warns the player and returns to the
 * mode selection scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HellGateManager : MonoBehaviour, IListener
{
    /// <summary>
    /// Backing field for the singleton, set once in Awake.
    /// </summary>
    private static HellGateManager instance;

    public bool isReady;
    public HellRewardCanvas hellRewardCanvas;

    public Text timePriceText;
    public Text coinPriceText;
    public Time startTime;

    public GameObject purchasePanel;

    public GameObject timePanel;

    public GameObject attributePanel;
    public HellGateTime HellTimer;

    [Header("AttackPower,MaxHp,Heal,FiverTime,CoinRate,AttackRate,AccuracyRate,CriticalPower,Case,FeverIgnitionSpeed")]
    public List<Sprite> attributeIconList;
    public AttributPanel attributePrefab;
    public List<AttributPanel> attributeList;

    /// <summary>
    /// Stored in seconds and shown as hours, minutes and seconds by WaitingTime.
    /// </summary>
    public int waitingTime = 3600;

    public int gatePrice = 1000000;

    private int _requestId = -1;

    public static HellGateManager Instance
    {
        get { return instance; }
        private set { instance = value; }
    }

    private void Awake()
    {
        // A second copy destroys itself at once and returns, so the first instance stays
        // registered.
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;

        if (FbManager.Instance)
        {
            FbManager.Instance.PostLog("HellGate Upgrade!", DataManager.instance.HellUpgradeCount);
        }
    }

    /// <summary>
    /// Reads the running flag owned by the HellGateTime component.
    /// </summary>
    public bool IsOnTimer
    {
        get { return HellTimer.isOnTimer; }
    }

    public int WaitingTime
    {
        get { return waitingTime; }
        set
        {
            waitingTime = value;
            // The label only changes while it is active. For example, 3725 seconds shows as
            // 01:02:05 (3725/3600 = 1, 125/60 = 2, 125%60 = 5).
            if(timePriceText.gameObject.activeInHierarchy)
            {
                timePriceText.text = "Time : " + (waitingTime / 3600).ToString("D2") + ":"
                + ((waitingTime % (3600)) / 60).ToString("D2") + ":"
                + ((waitingTime % (3600)) % 60).ToString("D2");
            }
        }
    }

    public int GatePrice
    {
        get { return gatePrice; }
        set
        {
            gatePrice = value;
            // N0 adds group separators in the current culture, so 1000000 reads as 1,000,000 with
            // an English culture.
            coinPriceText.text = gatePrice.ToString("N0");
        }
    }

    public void requestGetCurrentTime()
    {
        SelreDexRest selreDexRest = SelreDexRest.Instance;
        // The handler is subscribed before posting, and the fixed id lets onResult recognise this
        // reply.
        selreDexRest.OnRalvarenResponse += onResult;
        _requestId = 1234;
        selreDexRest.post(_requestId, "getCurrentTime", "{}");
    }

    public void onResult(int id, string resJson)
    {
        // A reply with any other id counts as a time check failure and leads to the quit path.
        if (id != _requestId)
        {
            TimeDifferenceWarning();
            return;
        }
        _requestId = -1;

        // The handler is removed only after a matching reply, so later replies are not handled.
        SelreDexRest.Instance.OnRalvarenResponse -= onResult;

        if (resJson == null || resJson.Length <= 0)
        {
            Debug.Log("다에루 서버시간 요청 실패");
            TimeDifferenceWarning();
        }
        else
        {
            Debug.Log("다에루 서버시간 요청 성공");

            DataResponse response = JsonUtility.FromJson<DataResponse>(resJson);

            //Device 컴퓨터 시스템 ClockTime
            System.DateTime currentZoneTime = DateTime.Now.ToLocalTime();
            // Device seconds since the Unix epoch, with both the current time and the epoch
            // converted to local time.
            TimeSpan deviceTimeOffset = currentZoneTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
            int deviceCurrentTime = (int)deviceTimeOffset.TotalSeconds;

            // The device seconds are cut to 100-second steps, and the server value is divided 1000
            // times more. The two scales agree only when the server value counts milliseconds.
            deviceCurrentTime /= 100;
            response.currentTime /= 100000;

            //String print
            Debug.Log(deviceCurrentTime.ToString());
            Debug.Log("다에루 timestamp : " + response.currentTime);

            // The squared step difference is below 2 only for a difference of 0 or ±1. Clocks
            // within 100 seconds always pass, and clocks up to just under 200 seconds apart can
            // pass.
            if(Mathf.Pow(deviceCurrentTime - response.currentTime, 2) < 2)
            {
                Debug.Log("시간같음");
                isReady = true;
            }
            else
            {
                TimeDifferenceWarning();
            }
        }
    }

    /// <summary>
    /// Shows the localized mismatch message, then returns to SelectMode two seconds later.
    /// </summary>
    public void TimeDifferenceWarning()
    {
        Debug.Log("시간다름");
        WarningCanvas.instance.OnMessage(LocalizeManager.GetText(149));
        QuitGame(2.0f);
    }
    public void QuitGame(float delay)
    {
        StartCoroutine(QuitGameCoroutine(delay));
    }
    IEnumerator QuitGameCoroutine(float delay)
    {
        // Real time is used, so the delay still ends when the time scale is zero.
        yield return new WaitForSecondsRealtime(delay);

        FrameCanvas.instance.LoadScene("SelectMode");
    }

    private void Start()
    {
        // The timer's HellOpenTime event reaches OnEvent, which ignores the event type and grants
        // a free reward.
        EventManager.Instance.AddListener(EVENT_TYPE.HellOpenTime, this);
        InitAttributList();
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, UnityEngine.Object param = null)
    {
        GetReward();
    }

    private void InitAttributList()
    {
        // Self-assignment runs both setters, so the price and time labels are filled at start.
        GatePrice = GatePrice;
        WaitingTime = WaitingTime;

        Debug.Log("속성 초기화");
        // Panels are added in enum order with Case left out. This is why PushAttribute maps
        // FeverIgnitionSpeed to index 8 and every other type to its own enum value.
        for (int i = 0; i < 10; i++)
        {
            if(i!=(int)AttributeType.Case)
            {
                float attributeValue = DataManager.instance.GetHellGateDataByType((AttributeType)i);
                Debug.Log(i + "속성 푸쉬 : " + attributeValue.ToString("F1"));
                CreateAttribute((AttributeType)i, attributeValue);
            }
        }
    }

    private void CreateAttribute(AttributeType type, float value)
    {
        AttributPanel _att = Instantiate(attributePrefab, attributePanel.transform);

        _att.Type = type;
        _att.AttValue = value;

        attributeList.Add(_att);
    }

    /// <summary>
    /// Sets the new total on the panel for that type and plays its gain animation.
    /// </summary>
    public void PushAttribute(AttributeType type, float value)
    {
        if(type.Equals(AttributeType.FeverIgnitionSpeed))
        {
            attributeList[8].AttValue = value;
            attributeList[8].GetAnimPlay();
        }
        else
        {
            attributeList[(int)type].AttValue = value;
            attributeList[(int)type].GetAnimPlay();
        }
    }

    public void OnOpenButton()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
        // The purchase panel opens only while no gate timer is running; otherwise a localized
        // warning is shown.
        if (!IsOnTimer)
        {
            purchasePanel.SetActive(true);
        }
        else
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(148));
        }
    }

    public void OnPurchaseKeyButton()
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
        // On success the coins are taken, a reward is rolled and the data is saved. The purchase
        // panel closes whether or not the player can pay.
        if (DataManager.instance.Coin >= GatePrice)
        {
            DataManager.instance.Coin -= GatePrice;
            GetReward();
            StartCoroutine(OptionManager.SaveCoroutine(false));
        }
        else
        {
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(37));
        }
        purchasePanel.SetActive(false);
    }

    /// <summary>
    /// Passes reads and writes straight through to the data manager's stored start time.
    /// </summary>
    public System.DateTime HellTimeToStart
    {
        get { return DataManager.instance.HellGateTimeToStart; }
        set { DataManager.instance.HellGateTimeToStart = value; }
    }

    public void OnQuitButton()
    {
        purchasePanel.SetActive(false);
    }

    void GetReward()
    {
        AttributeType type;
        int itemCode = 0;
        int randNum = 0;

        // The count rises before the roll, so every call counts as one upgrade.
        DataManager.instance.HellUpgradeCount++;

        //1%~5%.. 0.01F~0.051F
        float upgradeRate = UnityEngine.Random.Range(0.01F, 0.051F);

        // The int overload excludes 10, giving 0–9. Rolling Case again leaves each of the nine
        // other types an equal chance.
        do
        {
            Debug.Log("--reward--");
            randNum = UnityEngine.Random.Range(0, 10);
            type = (AttributeType)(randNum);
        } while (type.Equals(AttributeType.Case));

        switch (type)
        {
            case AttributeType.AccuracyRate:
                itemCode = 29;
                break;
            case AttributeType.AttackPower:
                itemCode = 18;
                break;
            case AttributeType.AttackRate:
                itemCode = 28;
                break;
            case AttributeType.CoinRate:
                itemCode = 26;
                break;
            case AttributeType.CriticalPower:
                itemCode = 30;
                break;
            case AttributeType.FeverIgnitionSpeed:
                itemCode = 143;
                break;
            case AttributeType.FiverTime:
                itemCode = 24;
                break;
            case AttributeType.Heal:
                itemCode = 22;
                break;
            case AttributeType.MaxHp:
                itemCode = 20;
                break;
            default:
                Debug.Log("Index Error");
                break;
        }

        float _beforeAttribute = DataManager.instance.GetHellGateDataByType(type);
        // The canvas keeps current value plus rise and applies it through PushAttribute only when
        // dismissed.
        hellRewardCanvas.ShowReward(type, upgradeRate);

        // The rise is logged as a percentage, so 0.03 prints as 3.
        Debug.Log(string.Format("randNum : {0}, type : {1}, Up : {2}", randNum, type.ToString(), upgradeRate *100));
        
        StartCoroutine(OptionManager.SaveCoroutine(false));
    }
}
