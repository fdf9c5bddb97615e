/*
 * Arranges num attribute icons evenly on a circle and lets the player rotate the ring and buy
 * upgrade attempts for the selected icon. Awake builds the slot positions and Update eases each
 * icon toward its slot for the current rotation, while UpdatePanel shows the selected icon's text,
 * value, success chance and price. UpgradeBtn charges coins, rolls the outcome and stores it in
 * effectResult and resultAs, which reinforceAnimCoroutine later reads to level up, refresh the
 * panel and post events. While the warning panel is open, a button press only closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static UpgradeManager instance = null;

    /// <summary>
    /// Awake looks up objects named "AttIcon (0)" through "AttIcon (num-1)" and spaces them 360/num
    /// degrees apart.
    /// </summary>
    public int num;
    /// <summary>
    /// Awake appends to objs, icons and anchoredPosList, so if they start empty, index j in all
    /// three refers to icon j.
    /// </summary>
    public List<RectTransform> objs;
    public List<AttributeIcon> icons;

    public List<Vector2> anchoredPosList;
    /// <summary>
    /// rad is the circle radius in anchored units; startAng, in degrees, is where slot 0 sits,
    /// counterclockwise from the right.
    /// </summary>
    public float rad;
    public float startAng;

    public RectTransform outlineBoxRtf;
    public Text titleText;
    public Text detailText;
    public Text detailCurText;
    public Text priceText;
    public Text probabilityText;

    /// <summary>
    /// Rotation step count, kept within 0 to icons.Count-1 by MoveBtn.
    /// </summary>
    int curIndex;
    /// <summary>
    /// Chosen by UpgradeBtn and played by the coroutine; it keeps its previous value when
    /// AudioManager.Instance is missing.
    /// </summary>
    AudioSource resultAs;

    public bool reinSuccess;

    /// <summary>
    /// Static, so the count of paid attempts carries across instances and scene loads; every fourth
    /// attempt starts a save.
    /// </summary>
    public static int UpgradeCount;

    public Animator reinforceAnim;
    public Animator resultAnim;
    public GameObject stopPanel;
    
    /// <summary>
    /// Holds "Success" or "Fail" and doubles as the resultAnim trigger name; null until the first
    /// upgrade.
    /// </summary>
    string effectResult = null;

    public GameObject resultTextObj;

    public bool isReinforcing;

    void Awake()
    {
        instance = this;

        // For example, num 8 gives 45 degrees between slots.
        float ang = 360f / num;

        for (int j = 0; j < num; j++)
        {
            // If no object with that name is found, obj is null and the next line throws.
            GameObject obj = GameObject.Find("AttIcon (" + j + ")");
            objs.Add(obj.GetComponent<RectTransform>());
            icons.Add(obj.GetComponent<AttributeIcon>());

            // With num 4, startAng 90 and rad 100, slot 0 lands at (0,100) and slot 1 at (-100,0).
            anchoredPosList.Add(Vector3.right * Mathf.Cos(Mathf.Deg2Rad * (ang * j + startAng)) * rad + Vector3.up * Mathf.Sin(Mathf.Deg2Rad * (ang * j + startAng)) * rad);

            // Snaps each icon onto the circle at once, so Update's easing starts from there.
            objs[j].anchoredPosition = anchoredPosList[j];
        }
    }

    void Start()
    {
        UpdatePanel();

        // The outline box stays on slot 0, the selected slot, while the ring rotates beneath it.
        outlineBoxRtf.anchoredPosition = anchoredPosList[0];
    }

    /// <summary>
    /// Icon index that Update places in slot 0: icon i goes to slot (i+curIndex)%n, so
    /// (n-curIndex)%n lands at 0. With n 8 and curIndex 3, icon 5 is selected.
    /// </summary>
    int curIndex_reverse
    {
        get
        {
            return (objs.Count - curIndex) % objs.Count;
        }
    }

    public void Update()
    {
        for(int i = 0; i < num; i++)
        {
            int index = (i + curIndex) % objs.Count;
            // Moves each icon 20 percent of the remaining distance each frame, so the rotation
            // eases out at a frame-rate-dependent speed.
            objs[i].anchoredPosition = Vector2.Lerp(objs[i].anchoredPosition, anchoredPosList[index], 0.2f);
        }
    }
    /// <summary>
    /// isLeft raises curIndex, which shifts every icon one slot and selects the icon with the next
    /// lower index; both directions wrap around.
    /// </summary>
    public void MoveBtn(bool isLeft)
    {
        // Reading CheckWarning closes an open warning, and the press is then ignored.
        if (CheckWarning) return;

        if(isLeft)
        {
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
    void UpdatePanel()
    {
        titleText.font = detailCurText.font = LocalizeManager.Instance.UseFont;

        titleText.text = icons[curIndex_reverse].titleStr;
        detailText.text = icons[curIndex_reverse].detailStr;
        // N2 prints two decimals, for example 12.50, followed by the icon's unit text.
        detailCurText.text = DataManager.instance.GetData(icons[curIndex_reverse].type).ToString("N2") + " " + icons[curIndex_reverse].endStr;

        probabilityText.font = LocalizeManager.Instance.UseFont;
        // Shows a chance of 100 minus the level, the same value UpgradeBtn rolls against, so level
        // 30 shows 70 %.
        probabilityText.text = LocalizeManager.GetText(17) + (100 - icons[curIndex_reverse].GetCurrentLevel) + " %";

        // Keyed by the attribute enum's name, then indexed by the current level; a missing key or
        // level throws.
        priceText.text = DataManager.instance.PriceDic[icons[curIndex_reverse].type.ToString()]
            [icons[curIndex_reverse].GetCurrentLevel].ToString("N0");

    }

    public void UpgradeBtn()
    {
        if (CheckWarning) return;

        if (icons[curIndex_reverse].CurrentPrice <= DataManager.instance.Coin)
        {
            //저장 코루틴
            UpgradeCount++;
            // Counts each paid attempt, success or fail, so a save starts on every fourth one.
            if (UpgradeCount % 4 == 0)
                StartCoroutine(OptionManager.SaveCoroutine(false));

            //갱신
            DataManager.instance.Coin -= icons[curIndex_reverse].CurrentPrice;

            //강화
            int prob = 100 - icons[curIndex_reverse].GetCurrentLevel;
            // A float Random.Range draws from 0 to 100 inclusive, so level 30 succeeds on draws
            // under 70 and level 100 or above never succeeds.
            if (Random.Range(0f, 100f) < prob)
            {
                effectResult = "Success";
                if (AudioManager.Instance)
                    resultAs = AudioManager.Instance.successAs;
                reinSuccess = true;

                //강화 성공 후 메소드에서 UpdatePanel 호출
                StartCoroutine(reinforceAnimCoroutine());
            }
            else
            {
                effectResult = "Fail";
                if (AudioManager.Instance)
                    resultAs = AudioManager.Instance.failAs;
                reinSuccess = false;

                StartCoroutine(reinforceAnimCoroutine());
            }

            // Plays at once, alongside reinforceAs, which the coroutine starts.
            if (AudioManager.Instance)
                AudioManager.Instance.rasingAs.Play();
        }
        else
        {
            // Not enough coins: shows localized message 37 and charges nothing.
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(37));
            if (AudioManager.Instance)
                AudioManager.Instance.wrongAs.Play();
        }
    }

    /// <summary>
    /// Waits a total of two seconds in unscaled time, so it still runs when Time.timeScale is zero.
    /// </summary>
    IEnumerator reinforceAnimCoroutine()
    {
        isReinforcing = true;
        if (AudioManager.Instance)
            AudioManager.Instance.reinforceAs.Play();
        reinforceAnim.SetTrigger("Reinforce");
        stopPanel.SetActive(true);
        yield return new WaitForSecondsRealtime(1f);

        // The level and the panel change only here, after the first second; curIndex_reverse is
        // read at this point, not at purchase time.
        if (effectResult.Equals("Success"))
        {
            icons[curIndex_reverse].UpgradeLevel();
            UpdatePanel();
            //이벤트
            EventManager.Instance.EventPost(EVENT_TYPE.Upgrade, this, null);

        }


        // resultAnim needs triggers named "Success" and "Fail".
        resultAnim.SetTrigger(effectResult);
        if(resultAs)
            resultAs.Play();
        // UpgradeResult is posted on both outcomes; Upgrade is posted before it, and only on
        // success.
        EventManager.Instance.EventPost(EVENT_TYPE.UpgradeResult, this, null);

        yield return new WaitForSecondsRealtime(1f);

        // The input block lifts one second after the result is shown.
        stopPanel.SetActive(false);
        isReinforcing = false;

    }

    /// <summary>
    /// A getter with a side effect: if panelObj is visible, it hides it and returns true so the
    /// caller drops that press; panelObj2 is not checked.
    /// </summary>
    public bool CheckWarning
    {
        get
        {
            if (WarningCanvas.instance.panelObj.activeInHierarchy)
            {
                WarningCanvas.instance.panelObj.SetActive(false);
                return true;
            }
            return false;
        }
    }
}
