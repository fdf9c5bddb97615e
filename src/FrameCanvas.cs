/*
 * Persistent UI canvas that sends the shared O, X, left and right buttons and the Escape key to
 * whichever scene is active. Each handler compares the scene name against the known scenes and
 * calls that scene's manager singleton. Overlay panels come first: the share and review panels,
 * and for X the warning panel, are confirmed or closed before any scene action runs. One frame
 * object is kept visible, set by the FrameChange event and set again on every scene change. Each
 * scene change also rebinds the camera, resets the menu panel and checks the review prompt. Share
 * and review flags persist in prefs, so each prompt stops once acted on.
 */
using AvoEx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class FrameCanvas : MonoBehaviour, IListener
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves in Awake, so other
    /// scripts reach this canvas through this field.
    /// </summary>
    public static FrameCanvas instance;

    /// <summary>
    /// ChangeFrame and the FrameChange handler leave only the indexed frame active; the index comes
    /// from DataManager.FrameIndex and must lie within the array.
    /// </summary>
    public GameObject[] frames;
    private Canvas canvas;
    /// <summary>
    /// True from the frame Escape is pressed until it is released, so holding the key triggers the
    /// back action once.
    /// </summary>
    public bool isEscapeKeyDown = false;
    public GameObject guidePanelObj;

    public GameObject goMenuselectPanelObj;

    public Text guideText;
    public int freeCoin = 5000;

    public GameObject sharePanelObj;
    public GameObject reviewPanelObj;
    public GameObject shareSnsBtnObj;

    /// <summary>
    /// Handles only FrameChange: it hides every frame and shows the one at DataManager.FrameIndex,
    /// the same work ChangeFrame does with an explicit index.
    /// </summary>
    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.FrameChange:
                foreach (var item in frames)
                {
                    item.SetActive(false);
                }
                frames[DataManager.instance.FrameIndex].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Keeps a single canvas across scene loads; a duplicate from a reloaded scene is destroyed at
    /// once, before its own Start could subscribe a second set of handlers.
    /// </summary>
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            canvas = GetComponent<Canvas>();
        }
    }

    void Start()
    {
        Debug.Log(SystemInfo.deviceUniqueIdentifier);

        // Registering before posting lets this canvas receive its own FrameChange, so the saved
        // frame is shown as soon as the game starts.
        EventManager.Instance.AddListener(EVENT_TYPE.FrameChange, this);
        EventManager.Instance.EventPost(EVENT_TYPE.FrameChange, this);

        // Each new scene brings its own main camera, so the canvas is bound to it again after
        // every scene switch.
        SceneManager.activeSceneChanged += (arg0, arg1) =>
        {
            canvas.worldCamera = Camera.main;
        };
        // The remaining handlers run in subscription order on each switch: announce SceneChange,
        // show the saved frame again, hide the menu-select panel, then check whether to prompt for
        // a review.
        SceneManager.activeSceneChanged += (arg0, arg1) =>
        {
            EventManager.Instance.EventPost(EVENT_TYPE.SceneChange, this);
        };
        SceneManager.activeSceneChanged += (arg0, arg1) =>
        {
            ChangeFrame(DataManager.instance.FrameIndex);
        };
        SceneManager.activeSceneChanged += (arg0, arg1) =>
        {
            goMenuselectPanelObj.SetActive(false);
        };
        SceneManager.activeSceneChanged += (previousScene, activeScene) =>
        {
            CheckReview(activeScene.name);
        };
        // The share button shows only while the share reward has not been claimed.
        shareSnsBtnObj.SetActive(NeedSharedSns);
    }

    /// <summary>
    /// Counts how many times the review prompt has been shown, kept in PlayerPrefs so the cap holds
    /// across sessions.
    /// </summary>
    private int ReviewCount
    {
        get { return PlayerPrefs.GetInt("ReviewCount", 0); }
        set { PlayerPrefs.SetInt("ReviewCount", value); }
    }

    /// <summary>
    /// Shows the review panel on entering SelectMode if the player has not accepted a review, has
    /// cleared at least one boss level and has seen the prompt fewer than twice. For example, the
    /// count goes from 0 to 1 to 2 over two visits, and the third visit shows nothing.
    /// </summary>
    private void CheckReview(string sceneName)
    {
        if (sceneName.Equals("SelectMode"))
        {
            if (PlayerPrefs.GetInt("IsReview", 0) == 0 && DataManager.ClearBossLevel >= 1 && ReviewCount < 2)
            {
                ReviewCount++;
                reviewPanelObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Escape acts as the X button, except while a play countdown is running or an upgrade is in
    /// progress, when it only logs.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isEscapeKeyDown)
            {
                Debug.Log("Get Escape Key");
                if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
                {
                    if (CountController.Instance.countEnd)
                    {
                        XBtnOnClick();
                    }
                    else
                    {
                        Debug.Log("Now Counting");
                    }
                }
                else if (SceneName.Equals("Upgrade"))
                {
                    if (!UpgradeManager.instance.isReinforcing)
                    {
                        XBtnOnClick();
                    }
                    else
                    {
                        Debug.Log("Now Upgrading");
                    }
                }
                else
                {
                    XBtnOnClick();
                }
            }
            isEscapeKeyDown = true;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isEscapeKeyDown = false;
        }
    }


    private int SceneIndex
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    public string SceneName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>
    /// Confirm button: an open share panel performs the share, and an open review panel opens the
    /// store page and records the review as accepted. Only when neither panel is open does the
    /// active scene's confirm action run.
    /// </summary>
    public void OBtnOnClick()
    {
        if (sharePanelObj.activeInHierarchy)
        {
            FingerGuideCanvas.instance.OffFingerGuide();
            ShareSns();
            return;
        }
        if (reviewPanelObj.activeInHierarchy)
        {
            reviewPanelObj.SetActive(false);
            PlayerPrefs.SetInt("IsReview", 1);
            Application.OpenURL("market://details?id=com.example.zzangmaker");
            FingerGuideCanvas.instance.OffFingerGuide();
            return;
        }

        if (SceneName.Equals("Home"))
        {
            // On Home, confirming while a warning is up quits the application; otherwise O moves
            // on to SelectMode after the click sound starts and 0.2 s pass.
            if (WarningCanvas.instance.CheckWarning)
            {
                WarningCanvas.instance.OffMessage();
                Debug.Log("Quit Game");
                Application.Quit();
            }
            else
            {
                StartCoroutine(loadSceneCoroutine("SelectMode", 0.2f));
            }
        }
        else if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            GameManager.instance.OBtnOnClick();
        }
        else if (SceneName.Equals("SelectMode"))
        {
            MenuController.instance.SelectMode();
        }
        else if (SceneName.Equals("Upgrade"))
        {
            // An open tutorial overlay in Upgrade takes the first press and only closes, so the
            // upgrade runs on a later press.
            if (TutorialManager.Instance.selectModeTutoObj.activeInHierarchy)
            {
                TutorialManager.Instance.selectModeTutoObj.SetActive(false);
                return;
            }
            UpgradeManager.instance.UpgradeBtn();
        }
        else if (SceneName.Equals("Store"))
        {
            StoreManager.instance.PurchaseBtn();
        }
        else if (SceneName.Equals("Setting"))
        {
            // Setting has no confirm action of its own; O behaves as X and returns to SelectMode.
            XBtnOnClick();
        }
        else if (SceneName.Equals("SelectBoss"))
        {
            BossSceneManager.instance.PlayBtn();
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[0].Play();
            }
        }
    }

    /// <summary>
    /// Back button: the share panel, then a warning, then the review panel are closed in that
    /// order, one per press, before any scene navigation. From most menus X returns to SelectMode,
    /// and from SelectMode it returns to Home.
    /// </summary>
    public void XBtnOnClick()
    {
        if (sharePanelObj.activeInHierarchy)
        {
            sharePanelObj.SetActive(false);
            FingerGuideCanvas.instance.OffFingerGuide();

            return;
        }
        if (WarningCanvas.instance != null && WarningCanvas.instance.CheckWarning)
        {
            WarningCanvas.instance.panelObj.SetActive(false);
            return;
        }
        if (reviewPanelObj.activeInHierarchy)
        {
            reviewPanelObj.SetActive(false);
            FingerGuideCanvas.instance.OffFingerGuide();
            return;
        }

        if (SceneName.Equals("Home"))
        {
            Debug.Log("You need to play more than now!!!");
            // Home has no scene to go back to, so X shows a warning message if none is visible and
            // hides it otherwise.
            if (!WarningCanvas.instance.panelObj.activeInHierarchy)
            {
                WarningCanvas.instance.OnMessage(LocalizeManager.GetText(82), true);
            }
            else
            {
                WarningCanvas.instance.OffMessage();
            }
        }
        else if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            GameManager.instance.XBtnOnClick();
        }
        else if (SceneName.Equals("SelectMode"))
        {
            LoadScene("Home");
        }
        else if (SceneName.Equals("Upgrade"))
        {
            if (TutorialManager.Instance.selectModeTutoObj.activeInHierarchy)
            {
                TutorialManager.Instance.selectModeTutoObj.SetActive(false);
                return;
            }
            LoadScene("SelectMode");
        }
        else if (SceneName.Equals("Store"))
        {
            LoadScene("SelectMode");
        }
        else if (SceneName.Equals("Setting"))
        {
            LoadScene("SelectMode");
        }
        else if (SceneName.Equals("SelectBoss"))
        {
            LoadScene("SelectMode");
        }
    }

    /// <summary>
    /// Left and right buttons page through each menu, and any press on Home leaves for SelectMode.
    /// The two handlers mirror each other, except that Right also calls
    /// GameManager.LeftRightBtnOnClick in SelectMode and Upgrade when a GameManager exists.
    /// </summary>
    public void LeftBtnOnClick()
    {
        if (SceneName.Equals("Home"))
        {
            StartCoroutine(loadSceneCoroutine("SelectMode", 0.2f));
        }
        else if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            if (GameManager.instance)
            {
                GameManager.instance.LeftRightBtnOnClick();
            }
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
        }
        else if (SceneName.Equals("SelectMode"))
        {
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            // Menu paging is blocked while a warning is showing, though the click sound and the
            // Tutorial event still fire.
            if (!WarningCanvas.instance.CheckWarning)
            {
                MenuController.instance.Move(true);
            }
        }
        else if (SceneName.Equals("Upgrade"))
        {
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            UpgradeManager.instance.MoveBtn(true);
        }
        else if (SceneName.Equals("Store"))
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            StoreManager.instance.MoveBtn(true);
        }
        else if (SceneName.Equals("SelectBoss"))
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            BossSceneManager.instance.MoveBtn(true);
        }
    }

    public void RightBtnOnClick()
    {
        if (SceneName.Equals("Home"))
        {
            StartCoroutine(loadSceneCoroutine("SelectMode", 0.2f));
        }
        else if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            if (GameManager.instance)
            {
                GameManager.instance.LeftRightBtnOnClick();
            }
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
        }
        else if (SceneName.Equals("SelectMode"))
        {
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            if (!WarningCanvas.instance.CheckWarning)
            {
                MenuController.instance.Move(false);
            }
            if (GameManager.instance)
            {
                GameManager.instance.LeftRightBtnOnClick();
            }
        }
        else if (SceneName.Equals("Upgrade"))
        {
            EventManager.Instance.EventPost(EVENT_TYPE.Tutorial, this);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            UpgradeManager.instance.MoveBtn(false);
            if (GameManager.instance)
            {
                GameManager.instance.LeftRightBtnOnClick();
            }
        }
        else if (SceneName.Equals("Store"))
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            StoreManager.instance.MoveBtn(false);
        }
        else if (SceneName.Equals("SelectBoss"))
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.clickAss[1].Play();
            }
            BossSceneManager.instance.MoveBtn(false);
        }
    }

    /// <summary>
    /// These press-down events are separate from the click handlers and feed GameManager.ActionBtn
    /// with 0 for left and 1 for right, only in the two play scenes.
    /// </summary>
    public void LeftBtnDown()
    {
        if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            if (GameManager.instance)
            {
                GameManager.instance.ActionBtn(0);
            }
        }
    }

    public void RightBtnDown()
    {
        if (SceneName.Equals("Play") || SceneName.Equals("Play_Sandback"))
        {
            if (GameManager.instance)
            {
                GameManager.instance.ActionBtn(1);
            }
        }
    }


    /// <summary>
    /// Plays click sound 0 and loads the scene at once, without the delay that loadSceneCoroutine
    /// adds.
    /// </summary>
    private void LoadScene(string sceneName)
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Waits in unscaled time, so the load still happens after delayTime even when Time.timeScale
    /// is 0. It runs on this persistent object, so unloading the scene that started it does not
    /// stop it.
    /// </summary>
    public IEnumerator loadSceneCoroutine(string sceneName, float delayTime)
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
        yield return new WaitForSecondsRealtime(delayTime);
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// An empty message hides the guide panel but still clears the text; a null message throws.
    /// </summary>
    public void SetGuideText(string msg)
    {
        guidePanelObj.SetActive(!msg.Equals(string.Empty));
        guideText.text = msg;
    }

    /// <summary>
    /// Opens a share link chosen by the device language, falling back to the English link for any
    /// language not listed. It then records the share, so the button and panel disappear and the
    /// reward follows.
    /// </summary>
    public void ShareSns()
    {
        switch (LocalizeManager.Instance.systemLanguage)
        {
            case SystemLanguage.English:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/en");
                break;
            case SystemLanguage.Japanese:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/ja");
                break;
            case SystemLanguage.Korean:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/ko");
                break;
            case SystemLanguage.ChineseSimplified:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/zh");
                break;
            default:
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://media.example/videos/en");
                break;
        }

        // Written through EncryptPrefs, the store that NeedSharedSns reads, so Start keeps the
        // share button hidden after a restart.
        EncryptPrefs.SetInt("ShareSns", 1);
        StartCoroutine(MsgCoroutine());
        sharePanelObj.SetActive(false);
        shareSnsBtnObj.SetActive(false);
    }

    /// <summary>
    /// Grants the reward one second after the share in scaled time, so it waits while
    /// Time.timeScale is 0. The message is formatted with 100, the same amount added to Coin.
    /// </summary>
    private IEnumerator MsgCoroutine()
    {
        yield return new WaitForSeconds(1);
        WarningCanvas.instance.OnMessage(string.Format(LocalizeManager.GetText(121), 100));
        DataManager.instance.Coin += 100;
    }

    public bool NeedSharedSns
    {
        get { return EncryptPrefs.GetInt("ShareSns", 0) == 0; }
    }

    /// <summary>
    /// Hides every frame and then shows frames[index]; an index outside the array throws after all
    /// frames are already hidden.
    /// </summary>
    public void ChangeFrame(int index)
    {
        foreach (var item in frames)
        {
            item.SetActive(false);
        }
        frames[index].SetActive(true);
    }
}
