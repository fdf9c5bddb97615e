/*
 * Countdown overlay singleton. 0.4 real-time seconds after Start it sets NowCount to MaxCount,
 * which enables the Animator and shows the number. The other public methods lower the count, play
 * the ready and beep sounds, and set the ready flag. turnOff hides the overlay and its lock panel
 * and sets countEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountController : MonoBehaviour
{

    static CountController instance;

    public bool ready = false;
    public bool countEnd = false;
    public Text countText;
    private Animator countAnim;

    [HideInInspector] public int MaxCount = 3;
    private int nowCount;

    public GameObject lockPanelObj;

    public static CountController Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // A duplicate destroys itself; unlike AudioManager, this object is not kept across scene
        // loads.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public bool IsCounting
    {
        get
        {
            // True only while the count is above zero.
            return nowCount > 0 ? true : false;
        }
    }

    public int NowCount
    {
        get
        {
            return nowCount;
        }
        set
        {
            nowCount = value;

            // The Animator is enabled only when the count reaches MaxCount.
            if (nowCount == MaxCount)
            {
                countAnim.enabled = true;
            }

            if (value > 0)
            {
                countText.text = value.ToString();
            }
            else
            {
                // At zero or below, localized text 77 replaces the number.
                countText.text = LocalizeManager.GetText(77);
            }

            countAnim.SetInteger("Count", value);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // countAnim is assigned here, so setting NowCount before Start would reach a null
        // Animator.
        countAnim = GetComponent<Animator>();
        StartCoroutine(startAfterFewSecCoroutine(0.4f));
    }

    public void ShowLog()
    {
        Debug.Log(NowCount.ToString());
    }

    IEnumerator startAfterFewSecCoroutine(float del)
    {
        // A real-time delay, so the countdown starts even while timeScale is 0.
        yield return new WaitForSecondsRealtime(del);
        NowCount = MaxCount;
    }

    public void CountDown()
    {
        NowCount--;
    }
    public void readySoundPlay()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.readyAs.Play();
        }
    }
    public void readyForOpening()
    {
        ready = true;
    }

    public void turnOff()
    {
        lockPanelObj.SetActive(false);
        gameObject.SetActive(false);
        countEnd = true;
    }

    public void CountSoundPlay()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.beepAs.Play();
        }
    }
}
