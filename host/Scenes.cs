/*
 * Builds every screen of the game in code and registers each builder with EngineHost under its
 * scene name. Register runs the whole registration once per process, and the builders share
 * helpers such as Screen, Label, Btn, Panel, Input, Confirm and Anim, which sit on Kit's object
 * makers. Logo creates the persistent managers as inactive root objects and hands them to the Logo
 * component in creation order. The wheel screens place their entries on a circle with OnCircle.
 * Button callbacks are lambdas that read their targets when clicked, so several may point at
 * objects or fields that are assigned later in the same builder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Kit;

// The scenes, built in code as the Unity scenes hold them: objects named as the scripts find them,
// public fields wired, a main camera on every screen, placeholder art. Numbers given to labels are
// rows of TextData/Localize (a LocalizeText shows them).
static class Scenes
{
    static bool registered;

    public static void Register()
    {
        // Every GameHost constructor calls Register, so from the second host in a process on, this
        // flag makes it return at once instead of adding each scene again.
        if (registered) return;
        registered = true;
        EngineHost.AddScene("Logo", Logo);
        EngineHost.AddScene("Home", Home);
        EngineHost.AddScene("SelectMode", SelectMode);
        ScenesPlay.Register(); // SelectBoss, Play, Play_Sandback (host/Scenes.Play.cs)
        EngineHost.AddScene("Upgrade", Upgrade);
        EngineHost.AddScene("Store", Store);
        EngineHost.AddScene("Setting", Setting);
        EngineHost.AddScene("Check", Check);
        EngineHost.AddScene("NativeAdsScene", NativeAds);
        EngineHost.AddScene("OfferWallAdsScene", OfferWallAds);
        EngineHost.AddScene("RewardAdsScene", RewardAds);
    }

    // ---- parts every screen uses ----

    // The scene's main camera and its canvas.
    static GameObject Screen(string canvas)
    {
        // The camera is tagged "MainCamera", which is the tag Unity's Camera.main looks up.
        Add<Camera>(Obj("Main Camera")).gameObject.tag = "MainCamera";
        var c = Obj(canvas);
        Add<Canvas>(c);
        return c;
    }

    // A text: a Localize row when label is an int, else the string itself.
    static Text Label(string name, GameObject parent, object label = null, bool active = true)
    {
        // An int label leaves the text empty for LocalizeText to fill: Label("X", p, 135) gives
        // text "" and index 135, while Label("X", p, "OK") gives "OK" and no LocalizeText. A null
        // label, or any type other than string or int, gives an empty text with no LocalizeText.
        var t = Text(name, parent, label as string ?? "", active);
        if (label is int) Add<LocalizeText>(t.gameObject).index = (int)label;
        return t;
    }

    // A button with its label as a child text "NAME Text".
    static Button Btn(string name, GameObject parent, UnityAction onClick, object label = null, bool active = true)
    {
        // GameHost's click command finds a button by the button object's own name, so Btn("O",
        // ...) is pressed with "o" or "click O" whatever its label says; with a null label no
        // child text is made.
        var b = Button(name, parent, onClick, active);
        if (label != null) Label(name + " Text", b.gameObject, label);
        return b;
    }

    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        // Panels start inactive by default, so dialogs stay hidden until a click or a script shows
        // them; the wheels pass true so their entries show at once.
        return Image(name, parent, active).gameObject;
    }

    // An InputField with its text child; onEndEdit gets the text when editing ends.
    static InputField Input(string name, GameObject parent, UnityAction<string> onEndEdit = null)
    {
        var go = Obj(name, parent);
        Add<Image>(go);
        var input = Add<InputField>(go);
        // GameHost's "type NAME TEXT" sets this InputField's text and then invokes onEndEdit, so
        // the listener added here receives the typed string.
        input.textComponent = Text(name + " Text", go);
        if (onEndEdit != null) input.onEndEdit.AddListener(onEndEdit);
        return input;
    }

    // A panel with a question and "NAME Yes" / "NAME No" buttons; No hides it.
    static GameObject Confirm(string name, GameObject parent, int question, UnityAction yes)
    {
        // Only No hides the panel; Yes just runs the given action and leaves the panel as it is.
        var p = Panel(name, parent);
        Label(name + " Question", p, question);
        Btn(name + " Yes", p, yes, "Yes");
        Btn(name + " No", p, () => p.SetActive(false), "No");
        return p;
    }

    // Animator stand-in for clips: the first state is the default, the others return to it.
    static Animator Anim(string name, GameObject parent, float length, params string[] states)
    {
        var a = Add<Animator>(Obj(name, parent));
        // states must hold at least one name, since states[0] is read unguarded; the resting state
        // has length 0, e.g. Anim("ResultEffect", c, 1f, "Idle", "Success", "Fail") plays Success
        // or Fail for 1 s and then returns to Idle.
        a.AddState(states[0], 0f);
        for (int i = 1; i < states.Length; i++) a.AddState(states[i], length, states[0]);
        return a;
    }

    static void Coins(GameObject c)
    {
        // SelectMode, Upgrade and Store each call this, so each of them gets objects named
        // CoinLabel (row 135) and Coin with a CoinText on it.
        Label("CoinLabel", c, 135);
        Add<CoinText>(Text("Coin", c).gameObject);
    }

    static RectTransform Rect(GameObject go) { return go.GetComponent<RectTransform>(); }

    static Vector2 OnCircle(int i, int n, float rad, float startAng)
    {
        // The angle in degrees is 360/n*i + startAng. With n=6, rad 290 and startAng 270, entry 0
        // sits at 270° = (0, -290) and entry 1 at 330° ≈ (251.1, -145), so entries step around the
        // circle with growing angle; n must be above 0.
        float a = Mathf.Deg2Rad * (360f / n * i + startAng);
        return new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * rad;
    }

    // ---- Logo: the persistent managers, activated one a frame by Logo in this order ----

    static void Logo()
    {
        var c = Screen("LogoCanvas");
        var logo = Add<Logo>(Obj("Logo", c));
        logo.loadingText = Text("LoadingText", c);
        var clip = Add<Animator>(logo.gameObject);
        clip.AddState("Logo", 1f);
        clip.AddEvent("Logo", 0f, "PlayAsByIndex", 0); // the logo's jingle
        clip.AddEvent("Logo", 1f, "StartHome");
        // The logo object gets both the AudioPlayer and the one AudioSource that becomes its
        // AudioList entry.
        Add<AudioPlayer>(logo.gameObject).AudioList.Add(Add<AudioSource>(logo.gameObject));

        var managers = new List<GameObject>();
        // M makes each manager an inactive root object and appends it to managers, so the order of
        // the M calls below is the order of logo.managerObjs.
        Func<string, GameObject> M = name => { var go = Obj(name, null, false); managers.Add(go); return go; };

        Add<EventManager>(M("EventManager"));

        var dm = Add<DataManager>(M("DataManager"));
        dm.avoidSp = Art("Avoid");
        dm.beatenSp = Art("Beaten");
        dm.attackSp = Art("Attack");
        // One coin sprite is made per entry of CoinObj.coinValues, so the two arrays have equal
        // length and match index by index.
        dm.coinSp = Arts("Coin", CoinObj.coinValues.Length);

        var lm = Add<LocalizeManager>(M("LocalizeManager"));
        // The four fonts follow the same language order as the language buttons in Setting.
        lm.fonts = new[] { new Font("English"), new Font("Korean"), new Font("Japanese"), new Font("ChineseSimplified") };

        // Every AudioSource field of AudioManager gets a source of its own; arrays get three.
        var am = Add<AudioManager>(M("AudioManager"));
        // Type.GetFields() with no flags returns only public fields; each source becomes a child
        // named after its field, with array elements named "FIELD (0)" to "FIELD (2)", and fields
        // of any other type are left alone.
        foreach (var f in typeof(AudioManager).GetFields())
        {
            if (f.FieldType == typeof(AudioSource))
                f.SetValue(am, Add<AudioSource>(Obj(f.Name, am.gameObject)));
            else if (f.FieldType == typeof(AudioSource[]))
            {
                var a = new AudioSource[3];
                for (int i = 0; i < a.Length; i++) a[i] = Add<AudioSource>(Obj(f.Name + " (" + i + ")", am.gameObject));
                f.SetValue(am, a);
            }
        }

        var wc = Add<WarningCanvas>(M("WarningCanvas"));
        Add<Canvas>(wc.gameObject);
        // The warning panel is itself an inactive button, so tapping it calls OffMessage; it has
        // no label, and WarningText is added as a separate child.
        wc.panelObj = Btn("WarningPanel", wc.gameObject, () => wc.OffMessage(), null, false).gameObject;
        wc.text = Text("WarningText", wc.panelObj);
        wc.panelObj2 = Panel("WarningPanel2", wc.gameObject);
        wc.text2 = Text("WarningText2", wc.panelObj2);
        Label("WarningHint", wc.panelObj2, 103);

        // The phone-case frame around every screen, with the O, X, left and right buttons.
        var fc = Add<FrameCanvas>(M("FrameCanvas"));
        var f0 = fc.gameObject;
        Add<Canvas>(f0);
        Add<EscapeManager>(f0);
        // All ten frame panels are made with Panel's default, so they start inactive.
        fc.frames = new GameObject[10];
        for (int i = 0; i < fc.frames.Length; i++) fc.frames[i] = Panel("Frame (" + i + ")", f0);
        fc.guidePanelObj = Panel("GuidePanel", f0);
        fc.guideText = Text("GuideText", fc.guidePanelObj);
        fc.goMenuselectPanelObj = Panel("GoMenuPanel", f0);
        Label("GoMenuText", fc.goMenuselectPanelObj, 106);
        Label("GoMenuHint", fc.goMenuselectPanelObj, 103);
        fc.sharePanelObj = Panel("SharePanel", f0);
        Label("ShareText", fc.sharePanelObj, 101);
        Label("ShareHint", fc.sharePanelObj, 103);
        fc.reviewPanelObj = Panel("ReviewPanel", f0);
        Label("ReviewText", fc.reviewPanelObj, 102);
        Label("ReviewHint", fc.reviewPanelObj, 103);
        // FingerGuideCanvas.instance is read only when ShareBtn is clicked, not while this builder
        // runs, so the FingerGuideCanvas created further down already exists by then.
        fc.shareSnsBtnObj = Btn("ShareBtn", f0, () =>
        {
            fc.sharePanelObj.SetActive(true);
            FingerGuideCanvas.instance.OnFingerGuide();
        }, 107).gameObject;
        // These are the buttons GameHost's o, x, left and right commands press. Their parent is an
        // inactive manager object, so they are not activeInHierarchy, and Click answers "no active
        // button", until FrameCanvas's object is activated.
        Btn("O", f0, fc.OBtnOnClick);
        Btn("X", f0, fc.XBtnOnClick);
        Btn("Left", f0, fc.LeftBtnOnClick);
        Btn("Right", f0, fc.RightBtnOnClick);

        var fg = Add<FingerGuideCanvas>(M("FingerGuideCanvas"));
        fg.fingerGuideObj = Panel("FingerGuide", fg.gameObject);

        Add<GooglePlayManager>(M("GooglePlayManager"));
        Add<GoogleAdsManager>(M("GoogleAdsManager"));
        Add<IGAManager>(M("IGAManager"));
        Add<FbManager>(M("FbManager"));

        // Products: the four paid coin buffs (CoinBuffType A..D), then cases 1..9.
        var iap = Add<IAPManager>(M("IAPManager"));
        // Ids and prices are parallel lists: four coin buffs, then case_1..case_9, thirteen
        // products at indices 0..12, and each price is registered as "₩" plus the number, e.g.
        // "₩2500" for coinbuff_x4.
        var ids = new List<string> { "coinbuff_x2", "coinbuff_x4", "coinbuff_x6", "coinbuff_x8" };
        var prices = new List<string> { "1200", "2500", "3900", "5500" };
        for (int i = 1; i <= 9; i++) { ids.Add("case_" + i); prices.Add("1200"); }
        for (int i = 0; i < ids.Count; i++) UnityEngine.Purchasing.StoreCatalogue.SetPrice(ids[i], "₩" + prices[i]);
        iap.productIds = ids.ToArray();
        iap.productPrices = prices.ToArray();
        // Each of the four paid buffs gets 3600, which matches the "60 min" shown on the Store's
        // paid buff icons.
        iap.coinBuffTimes = new[] { 3600, 3600, 3600, 3600 };

        Add<UnityAdsManager_Rewarded>(M("UnityAdsManager_Rewarded"));
        Add<ProjectBaseSetting>(M("ProjectBaseSetting"));
        // This is assigned after the last M call, so the array holds every manager made above.
        logo.managerObjs = managers.ToArray();
    }

    // ---- Home: title, policy and nickname popups, the daily reward ----

    static void Home()
    {
        var c = Screen("HomeCanvas");
        Label("TapToStart", c, 0);
        Add<VersionText>(Text("Version", c).gameObject);
        Add<DailyReward>(Obj("DailyReward", c));

        var pp = Add<PolicyPopup>(Obj("PolicyPopup", c));
        // The chained assignment makes pp.PopupObj and pPanel the same inactive panel.
        var pPanel = pp.PopupObj = Panel("PolicyPanel", pp.gameObject);
        Label("PolicyText", pPanel, 108);
        Btn("PolicyLink", pPanel, () => Application.OpenURL(Cons.GDPRURL), 55);
        // The check mark is an inactive image inside the PolicyCheck button, and the accept button
        // is also made inactive, so both start hidden.
        pp.checkObj = Image("CheckMark", Btn("PolicyCheck", pPanel, pp.OnClick).gameObject, false).gameObject;
        pp.acceptBt = Btn("PolicyAccept", pPanel, pp.AcceptBtn, 109, false).gameObject;

        var np = Add<NicknamePopUp>(Obj("NicknamePopUp", c));
        var nPanel = np.nicknamePopUpObj = Panel("NicknamePanel", np.gameObject);
        Label("NicknameTitle", nPanel, 93);
        var ns = Add<NicknameSetting>(nPanel);
        // NicknameSetting is given the input's child Text, not the InputField; the console reaches
        // the field as "type NicknameInput NAME".
        ns.nicknameText = Input("NicknameInput", nPanel).textComponent;
        Btn("NicknameOK", nPanel, () =>
        {
            // OK runs SetNickname, then SetNickNameDone, and only then hides the panel.
            ns.SetNickname();
            np.SetNickNameDone();
            nPanel.SetActive(false);
        }, "OK");
    }

    // ---- SelectMode: the six-entry wheel and the rankings ----

    static void SelectMode()
    {
        var c = Screen("SelectModeCanvas");
        Label("SelectModeTitle", c, 9);
        Coins(c);

        // Entries by MenuController.SelectMode: Challenge, Upgrade, Sandbag, Store, Hell Gate, Settings.
        var mc = Add<MenuController>(Obj("MenuController", c));
        // These are the Localize rows of the six entry names in wheel order; entry 4 (row 7) is
        // Hell Gate.
        int[] names = { 1, 2, 3, 6, 7, 8 };
        for (int i = 0; i < names.Length; i++)
        {
            var entry = Panel("Menu (" + i + ")", mc.gameObject, true);
            Rect(entry).anchoredPosition = OnCircle(i, names.Length, 290f, 270f);
            Label("Menu (" + i + ") Text", entry, names[i]);
            // mc.objs has no list made here: Kit.Add gives the MenuController's null public List
            // fields empty lists, so Add works straight after AddComponent.
            mc.objs.Add(Rect(entry));
            // Only entry 4 gets past this check and receives the Hell Gate lock panel, which is
            // made active.
            if (i != 4) continue;
            mc.hellGateLockPanel = Panel("HellGateLock", entry, true);
            Label("HellGateLock Text", mc.hellGateLockPanel, 112);
        }

        // My rank in each mode, under the mode's name.
        Label("RankLabel_Challange", c, 1);
        // The Challange rank object is stored on the MenuController, while the Sandback one is not
        // kept in any field.
        var rank = Text("RankText_Challange", c);
        Add<RankText>(rank.gameObject).isChallangeRank = true;
        mc.rankTextObj_Challange = rank.gameObject;
        Label("RankLabel_Sandback", c, 3);
        Add<RankText>(Text("RankText_Sandback", c).gameObject).isChallangeRank = false;
        mc.topRankerBackOBj = Panel("TopRankerBack", c, true);
        mc.topRankerText = Text("TopRanker", mc.topRankerBackOBj);
        mc.topRankerText2 = Text("TopRanker2", mc.topRankerBackOBj);
    }

    // ---- Upgrade: the attribute wheel "AttIcon (0..7)" ----

    static readonly int[] attUnits = { 30, 31, 32, 33, 34, 34, 34, 35 };
    /// <summary>
    /// attUnits and attDetails are read by the same index j, which is cast to AttributeType, and
    /// um.num comes from attUnits.Length, so both arrays must keep eight entries in AttributeType
    /// order.
    /// </summary>
    static readonly string[] attDetails =
    {
        "Damage of each punch", "Health at the start of a fight", "Health back with each hit",
        "How long the fever lasts", "Chance that a hit drops coins", "Chance to punch",
        "Chance to hit the boss", "Damage of a critical hit"
    };

    static void Upgrade()
    {
        var c = Screen("UpgradeCanvas");
        Coins(c);

        var um = Add<UpgradeManager>(Obj("UpgradeManager", c));
        um.num = attUnits.Length;
        um.rad = 290f;
        um.startAng = 270f;
        for (int j = 0; j < um.num; j++)
        {
            var icon = Add<AttributeIcon>(Panel("AttIcon (" + j + ")", um.gameObject, true));
            icon.type = (AttributeType)j;
            // Attribute names come from rows 22..29, and units come from attUnits, where row 34 is
            // shared by entries 4, 5 and 6.
            icon.localizeIndex = 22 + j;
            icon.localizeIndex2 = attUnits[j];
            icon.detailStr = attDetails[j];
            Text("Level", icon.gameObject);
        }
        um.outlineBoxRtf = Rect(Panel("OutlineBox", um.gameObject, true));
        um.titleText = Text("Title", c);
        um.detailText = Text("Detail", c);
        um.detailCurText = Text("DetailCur", c);
        um.priceText = Text("Price", c);
        um.probabilityText = Text("Probability", c);
        um.reinforceAnim = Anim("ReinforceEffect", c, 1f, "Idle", "Reinforce");
        // The result animator rests on Idle and plays Success or Fail for 1 s before returning to
        // it.
        um.resultAnim = Anim("ResultEffect", c, 1f, "Idle", "Success", "Fail");
        um.stopPanel = Panel("StopPanel", c);

        var result = Add<CResultText>(Obj("ResultText", c));
        result.successObj = Label("SuccessText", result.gameObject, "Success!", false).gameObject;
        result.failObj = Label("FailText", result.gameObject, "Failed...", false).gameObject;
        um.resultTextObj = result.gameObject;

        var upgrade = Add<TestBtn>(Obj("UpgradeBtn", c));
        // The upgrade press reaches UpgradeManager only through this TestBtn's onClick listener.
        upgrade.onClick.AddListener(um.UpgradeBtn);
        Label("UpgradeBtn Text", upgrade.gameObject, 2);

        var auto = Add<AutoUpgradingSystem>(Obj("AutoUpgradingSystem", c));
        auto.upgradePanelObj = Panel("AutoPanel", auto.gameObject);
        Label("AutoPanel Text", auto.upgradePanelObj, "Auto upgrading...");
        Btn("AutoCancel", auto.upgradePanelObj, auto.OnCancelButton, "Stop");
        Btn("AutoUpgrade", c, auto.OnAutoUpgradeButton, "Auto");

        var tm = Add<TutorialManager>(Obj("TutorialManager", c));
        tm.selectModeTutoObj = Panel("Tutorial", tm.gameObject);
        Label("Tutorial Text", tm.selectModeTutoObj, 105);
        Label("Tutorial Hint", tm.selectModeTutoObj, 103);
    }

    // ---- Store: "StoreIcon (i)" wheel (ad buff, paid buffs, cases) and the diamond case panel ----

    static void Store()
    {
        var c = Screen("StoreCanvas");
        Coins(c);
        Label("DiaLabel", c, 136);
        Add<DiaText>(Text("Dia", c).gameObject);

        var sm = Add<StoreManager>(Obj("StoreManager", c));
        sm.rad = 290f;
        sm.startAng = 270f;
        // Icon 0: the X1.5 ad buff; 1..4: paid buffs A..D (products 0..3); 5..13: cases 1..9 (products 4..12).
        sm.num = 14;
        for (int i = 0; i < sm.num; i++)
        {
            var icon = Add<StoreIcon>(Panel("StoreIcon (" + i + ")", sm.gameObject, true));
            // Icons 5..13 are cases: i=7 gives productIndex 6, typeIndex 3 and
            // caseNameLocalizeIndex 61. The continue skips the name and time texts made below.
            if (i > 4)
            {
                icon.type = StoreIcon.ProductType.Case;
                icon.productIndex = i - 1;
                icon.typeIndex = i - 4;
                icon.price = 1200;
                icon.caseNameLocalizeIndex = 58 + icon.typeIndex;
                continue;
            }
            bool ads = i == 0;
            icon.type = ads ? StoreIcon.ProductType.CoinBuff_Ads : StoreIcon.ProductType.CoinBuff;
            // For buffs, i=3 gives productIndex 2, typeIndex 2, price 3900 and title " X6". The ad
            // icon (i=0) gets productIndex -1, price 0 and typeIndex Admob.
            icon.productIndex = i - 1;
            icon.typeIndex = ads ? (int)CoinBuffType.Admob : i - 1;
            icon.price = ads ? 0 : new[] { 1200, 2500, 3900, 5500 }[i - 1];
            // 2*i turns i=1..4 into X2, X4, X6 and X8, matching the product ids coinbuff_x2..x8.
            icon.titleStr = ads ? " X1.5" : " X" + 2 * i;
            icon.detailStr = ads ? "30 min" : "60 min";
            // Trim drops the title's leading space, so the Name text reads e.g. "X2" while
            // titleStr keeps " X2".
            Text("Name", icon.gameObject, icon.titleStr.Trim());
            icon.defaultTimeText = "0:00";
            icon.timeText = Text("Time", icon.gameObject);
            if (ads) Add<AdsBuffCoolText>(Text("AdsBuffCool", icon.gameObject).gameObject);
        }
        sm.outlineBoxRtf = Rect(Panel("OutlineBox", sm.gameObject, true));
        sm.titleText = Text("Title", c);
        sm.detailText = Text("Detail", c);
        sm.priceText = Text("Price", c);
        sm.infoText = Text("Info", c);

        // Cases bought with diamonds.
        var cases = Panel("CasePanel", c);
        Btn("Cases", c, () => cases.SetActive(true), "Cases");
        Btn("CaseClose", cases, () => cases.SetActive(false), "X");
        // The ten diamond cases use label rows 58..67, so CaseBtn (0) uses row 58 while the
        // store's case icons use rows 59..67 (58 plus typeIndex 1..9). Their buttons are made with
        // no onClick.
        for (int i = 0; i < 10; i++)
        {
            var b = Btn("CaseBtn (" + i + ")", cases, null, 58 + i);
            var cb = Add<CaseBtn>(b.gameObject);
            cb.btn = b;
            cb.index = i;
            cb.priceText = Text("Price", b.gameObject);
            cb.diaIcon = Panel("DiaIcon", b.gameObject, true);
            cb.equipTextObj = Label("Equipped", b.gameObject, 98).gameObject;
            cb.equipBtnTextObj = Label("Equip", b.gameObject, 99).gameObject;
        }
    }

    // ---- Setting: sound, language, nickname, coupon, backup and restore ----

    static void Setting()
    {
        var c = Screen("SettingCanvas");
        var s = Add<ScrollRectTest>(Obj("OptionScroll", c)).gameObject;
        var om = Add<OptionManager>(Obj("OptionManager", c));

        Label("SoundTitle", s, 48);
        // SoundOff sets volume 0 and SoundOn sets 1, and each gets an inactive Outline panel.
        foreach (var v in new (string name, float volume, int label)[] { ("SoundOff", 0f, 124), ("SoundOn", 1f, 123) })
        {
            var b = Btn(v.name, s, null, v.label);
            var sb = Add<SoundBtn>(b.gameObject);
            sb.volume = v.volume;
            sb.outLineObj = Panel("Outline", b.gameObject);
        }

        Label("LanguageTitle", s, 49);
        foreach (var l in new[] { (SystemLanguage.English, "English"), (SystemLanguage.Korean, "한국어"),
                                  (SystemLanguage.Japanese, "日本語"), (SystemLanguage.ChineseSimplified, "简体中文") })
            Add<LanguageChangeBtn>(Btn("Lang_" + l.Item1, s, null, l.Item2).gameObject).language = l.Item1;

        Label("NicknameTitle", s, 53);
        // The lambda discards the text onEndEdit passes in, so ChangePlayerName is called with no
        // argument.
        om.playerNameInput = Input("NameInput", s, _ => om.ChangePlayerName());

        Label("CouponTitle", s, 52);
        om.couponInput = Input("CouponInput", s);
        // couponObjs groups the coupon input with its submit button.
        om.couponObjs = new[] { om.couponInput.gameObject, Btn("CouponSubmit", s, om.SubmitCoupon, "OK").gameObject };

        Label("AccountTitle", s, 130);
        Add<SetUserId>(Text("UserId", s).gameObject);
        // The Backup and Restore lambdas read om.confirmPanelObj_Save/_Load at click time; those
        // fields are only assigned at the end of this method, after these buttons are made.
        Btn("Backup", s, () => om.confirmPanelObj_Save.SetActive(true), 50);
        Btn("Restore", s, () => om.confirmPanelObj_Load.SetActive(true), 51);
        Btn("Achievements", s, () => GooglePlayManager.Instance.ShowAchievements(), "Achievements");
        Btn("Leaderboard", s, () => GooglePlayManager.Instance.ShowLeaderboard(), 113);
        Btn("MoreGames", s, om.MoreGameBtn, 54);
        Btn("Privacy", s, () => Application.OpenURL(Cons.GDPRURL), 55);
        Add<VersionText>(Text("Version", c).gameObject);

        om.confirmPanelObj_Save = Confirm("SavePanel", c, 91, om.DataSave);
        om.confirmPanelObj_Load = Confirm("LoadPanel", c, 92, om.DataLoad);
    }

    // ---- Check: a required update ----

    static void Check()
    {
        var c = Screen("CheckCanvas");
        Label("NewVersionText", c, 117);
        var nv = Add<NewVersion>(Obj("NewVersion", c));
        Btn("UpdateBtn", c, nv.BtnDown, 116);
    }

    // ---- The ad SDK's sample scenes (Mobvista): a status line and buttons named by their action ----

    static Button[] AdScene(string canvas, out GameObject c, params (string name, UnityAction onClick)[] buttons)
    {
        c = Screen(canvas);
        var b = new Button[buttons.Length];
        // Each button uses its name as a plain-text label, so it is clicked and read by the same
        // word.
        for (int i = 0; i < b.Length; i++) b[i] = Btn(buttons[i].name, c, buttons[i].onClick, buttons[i].name);
        return b;
    }

    static void NativeAds()
    {
        NativeAdsScene s = null;
        GameObject c;
        // s is still null while these buttons are made; the lambdas capture the variable, so on
        // click they use the NativeAdsScene assigned right after. b follows the tuple order.
        var b = AdScene("NativeAdsCanvas", out c, ("PreloadAds", () => s.PreloadNativeAds()), ("LoadAds", () => s.LoadAd("")),
            ("Register", () => s.RegisterUIView()), ("UnRegister", () => s.UnRegisterUIView()), ("Back", () => s.NextScene("Home")));
        s = Add<NativeAdsScene>(Obj("NativeAdsScene", c));
        s.status = Text("Status", c);
        s.panel = Image("AdPanel", c);
        var ad = s.panel.gameObject;
        s.coverImage = Image("Cover", ad);
        s.iconImage = Image("Icon", ad);
        s.title = Text("AdTitle", ad);
        s.socialContext = Text("AdDesc", ad);
        s.InstallButtonText = Text("Install", Image("InstallButton", ad).gameObject);
        // b[0]..b[4] are the buttons in the order of the tuples above: PreloadAds, LoadAds,
        // Register, UnRegister, Back.
        s.preLoadAdsButton = b[0];
        s.loadAdsButton = b[1];
        s.registerButton = b[2];
        s.unRegisterButton = b[3];
        s.backFrontButton = b[4];
    }

    static void OfferWallAds()
    {
        OfferWallAdsScene s = null;
        GameObject c;
        // The same late binding applies: the lambdas call the OfferWallAdsScene assigned just
        // below, and b[0..3] follow the tuple order.
        var b = AdScene("OfferWallAdsCanvas", out c, ("LoadAds", () => s.LoadAds()), ("ShowAds", () => s.ShowAds()),
            ("QueryRewards", () => s.QueryRewards()), ("Back", () => s.NextScene("Home")));
        s = Add<OfferWallAdsScene>(Obj("OfferWallAdsScene", c));
        s.status = Text("Status", c);
        s.loadAdsButton = b[0];
        s.showAdsButton = b[1];
        s.queryRewardsButton = b[2];
        s.backFrontButton = b[3];
    }

    static void RewardAds()
    {
        RewardAdsScene s = null;
        GameObject c;
        // The same pattern again, with three buttons whose order LoadAds, ShowAds, Back fixes
        // b[0..2].
        var b = AdScene("RewardAdsCanvas", out c, ("LoadAds", () => s.LoadAds()), ("ShowAds", () => s.ShowAds()),
            ("Back", () => s.NextScene("Home")));
        s = Add<RewardAdsScene>(Obj("RewardAdsScene", c));
        s.status = Text("Status", c);
        s.loadAdsButton = b[0];
        s.showAdsButton = b[1];
        s.backFrontButton = b[2];
    }
}
