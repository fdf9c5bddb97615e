/*
 * Runs a circular store carousel. num icons, found by name, are placed evenly on a circle; MoveBtn
 * shifts the rotation by one step and Update glides each icon to its slot. curIndex counts the
 * rotation, and curIndex_reverse turns it into the icon sitting at slot 0, where the outline box
 * stays. That icon drives the info panel and PurchaseBtn. An open warning panel absorbs an arrow
 * tap by closing itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoreManager : MonoBehaviour
{
    public int num;

    public List<RectTransform> objs;
    public List<StoreIcon> icons;
    public List<Vector2> anchoredPosList;
    public float rad;
    public float startAng;

    public RectTransform outlineBoxRtf;

    public static StoreManager instance;

    // 각각의 텍스트
    public Text titleText;
    public Text detailText;
    public Text priceText;
    public Text infoText;

    private int curIndex;

    private void Awake()
    {
        instance = this;

        // Example: with num 6 and startAng 0, icon i sits at 60*i degrees on a circle of radius
        // rad.
        float stepAng = 360f / num;

        for (int i = 0; i < num; i++)
        {
            // Icons must be named "StoreIcon (0)" through num-1. The lists are appended to, so
            // index i lines up across them only if they start empty.
            GameObject obj = GameObject.Find("StoreIcon (" + i + ")");
            objs.Add(obj.GetComponent<RectTransform>());
            icons.Add(obj.GetComponent<StoreIcon>());

            anchoredPosList.Add((Vector3.right * Mathf.Cos(Mathf.Deg2Rad * (stepAng * i + startAng)) * rad + Vector3.up * Mathf.Sin(Mathf.Deg2Rad * (stepAng * i + startAng)) * rad));

            objs[i].anchoredPosition = anchoredPosList[i];
        }
    }

    private void Start()
    {
        // Starts rotated one step: icon i snaps to slot (i+1)%count without lerping.
        curIndex = 1;

        for (int i = 0; i < num; i++)
        {
            int posIndex = (i + curIndex) % objs.Count;

            objs[i].anchoredPosition = anchoredPosList[posIndex];
        }
        UpdatePanel();
        // 아웃라인 초기화
        outlineBoxRtf.anchoredPosition = anchoredPosList[0];
    }


    // 인덱스 해설 -------------------------
    // 인덱스가 0일때 젤 맨 우측을 가리켜야 함 (anchoredPosList[0])
    // List의 안의 카운트 만큼 리스트 끝에 도달했을시 처음(젤 맨 우측)으로 보내줬어야 하므로 그에 맞게
    private int curIndex_reverse
    {
        // Icon i sits at slot (i+curIndex)%count, so slot 0 holds icon (count-curIndex)%count.
        // With 6 icons and curIndex 1 that is icon 5; with curIndex 0 the outer % turns 6 into 0.
        get { return ((objs.Count - curIndex) % objs.Count); }
    }

    public void Update()
    {
        for (int i = 0; i < num; i++)
        {
            int posIndex = (i + curIndex) % objs.Count;

            // Each frame, each icon moves 20% of the remaining distance, so the motion eases out
            // and its speed depends on the frame rate.
            objs[i].anchoredPosition = Vector2.Lerp(objs[i].anchoredPosition, anchoredPosList[posIndex], 0.2f);
        }
    }

    public void MoveBtn(bool isLeft)
    {
        // Reading CheckWarning closes an open warning panel; the tap is then used only for that.
        if (CheckWarning)
        {
            return;
        }

        if (isLeft)
        {
            // Left adds one and wraps from icons.Count to 0; right subtracts one and wraps from -1
            // to the last index.
            curIndex++;

            if (curIndex >= icons.Count)
                curIndex = 0;
        }
        else
        {
            curIndex--;

            if (curIndex < 0)
                curIndex = icons.Count - 1;
        }

        UpdatePanel();
    }

    private void UpdatePanel()
    {
        // Coin buff items show their title and detail text and restore the equipped frame. The ad
        // item shows the AdsFree_On label where the price would be. Only the case branch writes
        // infoText.
        switch (icons[curIndex_reverse].type)
        {
            case StoreIcon.ProductType.CoinBuff_Ads:

                titleText.text = LocalizeManager.GetText(Localize.Menu_Store_Info) + icons[curIndex_reverse].titleStr;
                detailText.text = icons[curIndex_reverse].detailStr + LocalizeManager.GetText(Localize.Store_CoinBuff_End);
                priceText.text = LocalizeManager.GetText(Localize.AdsFree_On);
                FrameCanvas.instance.ChangeFrame(DataManager.instance.FrameIndex);

                break;

            case StoreIcon.ProductType.CoinBuff:

                titleText.text = LocalizeManager.GetText(Localize.Menu_Store_Info) + icons[curIndex_reverse].titleStr;
                detailText.text = icons[curIndex_reverse].detailStr + LocalizeManager.GetText(Localize.Store_CoinBuff_End);
                priceText.text = IAPManager.GetLocalPriceString(IAPManager.instance.productIds[icons[curIndex_reverse].productIndex]);
                FrameCanvas.instance.ChangeFrame(DataManager.instance.FrameIndex);

                break;

            case StoreIcon.ProductType.Case:

                titleText.text = LocalizeManager.GetText(icons[curIndex_reverse].caseNameLocalizeIndex);
                detailText.text = string.Empty;

                // The price is shown only while the case state is Cannot; any other state shows a
                // dash and the change hint.
                if (DataManager.instance.GetCaseState(icons[curIndex_reverse].typeIndex).Equals((int)CaseState.Cannot))
                {
                    priceText.text = IAPManager.GetLocalPriceString(IAPManager.instance.productIds[icons[curIndex_reverse].productIndex]);
                    infoText.text = LocalizeManager.GetText(Localize.Store_Case_Check);
                }
                else
                {
                    priceText.text = "-";
                    infoText.text = LocalizeManager.GetText(Localize.Store_Case_Check_Change);
                }

                // Previews the case's frame; moving to a coin buff item restores
                // DataManager.FrameIndex.
                FrameCanvas.instance.ChangeFrame(icons[curIndex_reverse].typeIndex);

                break;
        }
    }

    public void PurchaseBtn()
    {
        if (icons[curIndex_reverse].type.Equals(StoreIcon.ProductType.CoinBuff_Ads))
        {
            // The ad buff is blocked while AdsBuffCoolText.Cool is above 0; otherwise a rewarded
            // ad is shown.
            if (AdsBuffCoolText.Cool > 0)
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(Localize.Msg_Store_AdsBuff_Cool));
            }
            else
            {
                UnityAdsManager_Rewarded.instance.ShowCoinBuffRewardAds();
            }
        }
        else
        {
            if (icons[curIndex_reverse].type.Equals(StoreIcon.ProductType.Case))
            {
                // An owned case is equipped as the frame with no purchase. Other case states and
                // coin buffs go to IAPManager.
                if (DataManager.instance.GetCaseState(icons[curIndex_reverse].typeIndex).Equals((int)CaseState.Buyed))
                {
                    if (AudioManager.Instance) AudioManager.Instance.clickAss[0].Play();

                    DataManager.instance.FrameIndex = icons[curIndex_reverse].typeIndex;
                    return;
                }
            }

            Debug.Log(icons[curIndex_reverse].productIndex + ", " + icons[curIndex_reverse].price);
            IAPManager.instance.BuyProduct_Ralvaren(icons[curIndex_reverse].productIndex, icons[curIndex_reverse].typeIndex, icons[curIndex_reverse].price, icons[curIndex_reverse].type);
        }
    }

    public bool CheckWarning
    {
        get
        {
            // The getter has a side effect: it closes the panel when the panel is open.
            if (WarningCanvas.instance.panelObj.activeInHierarchy)
            {
                WarningCanvas.instance.panelObj.SetActive(false);
                return true;
            }

            return false;
        }
    }
}
