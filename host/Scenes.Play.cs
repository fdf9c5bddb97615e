using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The fight scenes, as the Unity scenes hold them: Play (challenge), Play_Sandback (sandbag) and
// SelectBoss (the boss wheel). Register adds them in this build order; the builders are public too.
static class ScenesPlay
{
    public static void Register()
    {
        EngineHost.AddScene("SelectBoss", BuildSelectBoss);
        EngineHost.AddScene("Play", BuildPlay);
        EngineHost.AddScene("Play_Sandback", BuildPlaySandback);
    }

    public static void BuildPlay() { BuildFight(false); }
    public static void BuildPlaySandback() { BuildFight(true); }

    // An animation event on the opening panel's clip; in the scene the clip reaches GameManager.
    class OpeningPanelEvents : MonoBehaviour
    {
        void OffOpeningPanel() { GameManager.instance.OffOpeningPanel(); }
    }

    // The console's view of what the sprites and bars show: each lane's front block (while it is
    // visible), the player's health and the boss's health in its current phase.
    class FightView : MonoBehaviour
    {
        public Text lanes, bars;
        void LateUpdate()
        {
            var gm = GameManager.instance;
            var pools = ObjectPoolManager.Instance;
            if (!gm || !pools || !pools.blockPool) return;
            string[] front = { "-", "-" };
            foreach (var b in pools.blockPool.GetComponentsInChildren<Block>())
                for (int i = 0; i < 2; i++)
                    if (b.targetPosV == gm.targetPosTfs[i].position && b.sr.color.a > 0.5f) front[i] = b.Type.ToString();
            lanes.text = "Lanes: " + front[0] + " | " + front[1];
            bars.text = string.Format("HP {0:P0} | Boss {1:P0} ({2} left)", gm.hpImage.fillAmount,
                gm.enemyHpImages[gm.currentPaseIndex].fillAmount, gm.enemyHpImages.Length - gm.currentPaseIndex);
        }
    }

    static void BuildFight(bool sandback)
    {
        var camAnim = MainCamera(true);
        var gm = Add<GameManager>(Obj("GameManager"));
        gm.cameraAni = camAnim;
        gm.sandBackMode = sandback;
        gm.activeColor = Color.white;

        // World: backgrounds, lanes, destroy point, hit and coin spots.
        gm.backgroundImg = Many(6, i => { var b = Obj("Background (" + i + ")", null, false); Add<SpriteRenderer>(b).sprite = Art(b.name); return b; });
        gm.startTfs = new[] { Pos("StartPos (0)", -1.2f, -1f), Pos("StartPos (1)", 1.2f, -1f) };
        gm.targetPosTfs = new[] { Pos("TargetPos (0)", -1.2f, -2.2f), Pos("TargetPos (1)", 1.2f, -2.2f) };
        gm.destroyPosTf = Pos("DestroyPos", 0f, -5.5f);
        var dc = Add<BoxCollider2D>(gm.destroyPosTf.gameObject);
        dc.size = new Vector2(4f, 1f);
        dc.isTrigger = true;
        Add<Rigidbody2D>(gm.destroyPosTf.gameObject).isKinematic = true;
        gm.leftHitPosObj = Pos("LeftHitPos", 0, 0).gameObject;
        Add<MakePos>(gm.leftHitPosObj).isLeft = true;
        gm.rightHisPosObj = Pos("RightHitPos", 0, 0).gameObject;
        Add<MakePos>(gm.rightHisPosObj);
        gm.makeCoinPosTf = Pos("MakeCoinPos", 0f, 1.5f);

        // The fighters: the player and the ten bosses (sandbag variants in sandbag mode).
        var player = Obj("Player");
        player.transform.position = new Vector3(0f, -3.5f, 0f);
        gm.playerSr = Add<SpriteRenderer>(player);
        gm.playerSr.sprite = Art("Player");
        gm.playerAnim = Anim(player, "Player_Idle", 0.3f, "Player_Beaten", "Player_Avoid", "Player_SwingSword", "Player_Punch2", "Player_Punch3");
        gm.playerAnim.AddState("Player_Win", 1.5f);
        gm.playerAnim.AddState("Player_Dying", 1.5f);
        gm.playerAnim.AddState("Player_Continue", 1f, "Player_Idle");
        gm.playerAnim.AddBehaviour("Player_Continue", new AfterAnim_turnOff());
        gm.playerReviveEffect = Obj("ReviveEffect", player, false);
        for (int i = 0; i < 10; i++)
        {
            var a = Obj((sandback ? "Sandback (" : "Attacker (") + i + ")", null, false);
            a.transform.position = new Vector3(0f, 1.5f, 0f);
            var at = Add<Attacker>(a);
            at.index = i;
            Add<SpriteRenderer>(a).sprite = Art(a.name);
            var an = Clip(a, "Attacker_Opening", 1f);
            an.AddBehaviour("Attacker_Opening", new Attacker_OpenningOff());
            foreach (var d in Cons.AnimTrig_AttackerDyingArr) an.AddState(d, 1.5f);
            at.pase1 = Arts(a.name + " Pase1", 4); at.pase2 = Arts(a.name + " Pase2", 4); at.pase3 = Arts(a.name + " Pase3", 4);
            at.faceIconSprite = Art(a.name + " Face");
            gm.attackerList.Add(a);
        }

        // The pools (a persistent manager: a later copy destroys itself, the first one stays).
        var pm = Add<ObjectPoolManager>(Obj("ObjectPoolManager"));
        pm.blockPool = Pool(pm, "BlockPool", gm.blockObj = BlockPrefab());
        pm.hitCanvasPool = Pool(pm, "HitCanvasPool", gm.hitCanvasObj = HitPrefab("HitCanvas", -1));
        pm.criticalHitCanvasPool = Pool(pm, "CriticalHitCanvasPool", gm.criticalHitCanvasObj = HitPrefab("CriticalHitCanvas", 122));
        pm.missCanvasPool = Pool(pm, "MissCanvasPool", HitPrefab("MissCanvas", 120));
        pm.coinPool = Pool(pm, "CoinPool", gm.coinObj = CoinPrefab());

        // The screen.
        var ui = Obj("Canvas");
        Add<Canvas>(ui);
        gm.hpImage = Image("PlayerHp", ui);
        gm.faceIconImage = Image("FaceIcon", ui);
        var enemyHp = Obj("EnemyHp", ui);
        gm.enemyHpImages = Many(sandback ? 1 : 3, i => Image("EnemyHp (" + i + ")", enemyHp));
        if (!sandback)
        {
            var bossIcons = Obj("BossIcons", ui);
            for (int i = 0; i < 10; i++) Image("BossIcon (" + i + ")", bossIcons).color = Color.grey;
        }
        gm.attackDamageText = Text("DamageText", ui, "Damage : 0000");
        gm.comboPanel = Obj("ComboPanel", ui, false);
        gm.comboText = Text("ComboText", gm.comboPanel);
        gm.combotextAnim = Anim(gm.comboText.gameObject, "Combo_Idle", 0.3f, Cons.AnimComboText);
        gm.comboGageObj = Obj("ComboGage", ui, false);
        gm.comboFillImage = Image("ComboFill", gm.comboGageObj);
        gm.feverPanelObj = Obj("FeverPanel", ui, false);
        Label("FeverText", gm.feverPanelObj, 119);
        gm.feverEffectObj = Obj("FeverEffect", ui, false);

        var buffs = Obj("BuffInfoPanel", ui, false);
        gm.BuffInfoPanelObj = buffs;
        gm.BuffInfoImage1 = Image("BuffImage1", Obj("Buff1", buffs));
        gm.BuffInfoImage2 = Image("BuffImage2", Obj("Buff2", buffs));
        Label("BuffTitle", buffs, 89);
        Label("BuffHint", buffs, 131);
        var bm = Add<BuffManager>(Obj("BuffManager", ui));
        bm.iconSprite = Arts("BuffIcon", 4);
        bm.coinbuffSprites = Arts("CoinBuffIcon", 5);
        bm.buffIconObj = Cached("BuffIcon", p => Add<Image>(p));
        bm.coinBuffIconObj = Cached("CoinBuffIcon", p =>
        {
            var c = Add<CoinBuffIcon>(p);
            c.image = Add<Image>(p);
            c.xText = Text("XText", p);
            c.timeText = Text("TimeText", p);
        });

        // The countdown: CountController turns its animator on at the first count and sets
        // "Count"; each count's clip beeps and counts down, the last one starts the fight.
        var lockPanel = Image("LockPanel", ui).gameObject;
        var count = Obj("ReadyPanel", ui);
        gm.readyPanel = count;
        var cc = Add<CountController>(count);
        Label("ReadyText", count, 90);
        cc.countText = Text("CountText", count);
        cc.lockPanelObj = lockPanel;
        var ca = Clip(count, "Count_Idle", 0f);
        ca.enabled = false;
        for (int n = 1; n <= 5; n++)
        {
            ca.AddState("Count_" + n, 1f);
            ca.AddEvent("Count_" + n, 0.01f, "CountSoundPlay");
            ca.AddEvent("Count_" + n, 0.95f, "CountDown");
            ca.MapInteger("Count", n, "Count_" + n);
        }
        ca.AddState("Count_Start", 1.2f);
        ca.AddEvent("Count_Start", 0.01f, "readySoundPlay");
        ca.AddEvent("Count_Start", 0.5f, "readyForOpening");
        ca.AddEvent("Count_Start", 1.1f, "turnOff");
        ca.MapInteger("Count", 0, "Count_Start");

        // The round's opening: the boss's panel and the round number, then it hides itself.
        gm.OpeningPanel = Obj("OpeningPanel", ui, false);
        Add<OpeningPanelEvents>(gm.OpeningPanel);
        var oa = Clip(gm.OpeningPanel, "Opening", 1.5f);
        oa.AddEvent("Opening", 1.45f, "OffOpeningPanel");
        gm.AttackerOpeningPanel = Many(11, i => Obj("AttackerOpening (" + i + ")", gm.OpeningPanel, false));
        gm.roundText = Text("RoundText", gm.OpeningPanel);

        // Game over: the K.O. panel, the continue countdown inside it, then the score panel.
        gm.gameoverPanel = Obj("GameOverPanel", ui, false);
        Text("KOText", gm.gameoverPanel, "K.O.");
        gm.gameoverPanel_2 = Obj("GameOverPanel2", gm.gameoverPanel, false);
        gm.conitnueImageObj = Obj("ContinueImage", gm.gameoverPanel_2);
        Label("ContinueText", gm.conitnueImageObj, 139);
        gm.gameOverCountText = Text("GameOverCountText", gm.gameoverPanel_2, "10");
        gm.gameoverScorePanelObj = Obj("ScorePanel", ui, false);
        gm.gameOverScoreDetailText = Text("ScoreDetailText", gm.gameoverScorePanelObj);
        gm.gameOverTotalRankText = Text("RankText", gm.gameoverScorePanelObj);
        Add<GameRankShake>(gm.gameOverTotalRankText.gameObject);
        var ra = Clip(gm.gameOverTotalRankText.gameObject, "Rank", 1f);
        ra.AddEvent("Rank", 0.5f, "CameraShake");
        gm.newRecordTextObj = Label("NewRecordText", gm.gameoverScorePanelObj, 16, false).gameObject;
        gm.restartObj = Obj("RestartBtn", gm.gameoverScorePanelObj);

        var view = Add<FightView>(ui);
        view.lanes = Text("LaneView", ui);
        view.bars = Text("BarView", ui);

        // Lane taps, through the frame's press-down handlers (FrameCanvas.LeftBtnDown / RightBtnDown);
        // the lock panel blocks them while it is up.
        Button("LeftBtn", ui, () => { if (!lockPanel.activeInHierarchy) FrameCanvas.instance.LeftBtnDown(); });
        Button("RightBtn", ui, () => { if (!lockPanel.activeInHierarchy) FrameCanvas.instance.RightBtnDown(); });
    }

    public static void BuildSelectBoss()
    {
        MainCamera(false);
        var ui = Obj("Canvas");
        Add<Canvas>(ui);
        // The icons come first, so their Start sets the locks before the wheel shows the front one.
        for (int i = 0; i < 10; i++)
        {
            var go = Obj("Icon (" + i + ")", ui);
            Image("Face", go);
            var icon = Add<BossIcon>(go);
            icon.levelIndex = i;
            icon.localizeIndex = BossNameIndex + i;
            icon.bossDifficultyColor = Color.red;
            icon.lockImageObj = Image("Lock", go).gameObject;
            icon.difficultyPanelObj = Stars(go, icon);
        }
        var pl = Obj("PlayerIcon", ui);
        Image("Face", pl);
        var pi = Add<PlayerIcon>(pl);
        pi.PlayerDifficultyColor = Color.yellow;
        pi.difficultyPanelObj = Stars(pl, pi);

        var m = Add<BossSceneManager>(Obj("BossSceneManager"));
        m.num = 10;
        m.iconNameStr = "Icon";
        m.objs = new List<RectTransform>();
        m.icons = new List<BaseIcon>();
        m.anchoredPosList = new List<Vector2>();
        m.outlineBoxRtf = Image("OutlineBox", ui).rectTransform;
        m.titleText = Text("TitleText", ui);
        m.maxHpText = Text("MaxHpText", ui);
        m.powerText = Text("PowerText", ui);
        m.avoidText = Text("AvoidText", ui);
        m.difficultyText = Label("DifficultyText", ui, 97);
        m.pvpText = Text("PvpText", ui);
        m.playerNameText = Text("PlayerNameText", ui);
    }

    // Localize rows of the ten bosses' names, in boss order.
    const int BossNameIndex = 38;

    static difficultyIcons Stars(GameObject parent, BaseIcon icon)
    {
        var d = Add<difficultyIcons>(Obj("Difficulty", parent));
        d.thisIcon = icon;
        d.difficultyImg = Many(5, i => Image("Star (" + i + ")", d.gameObject));
        return d;
    }

    static Animator MainCamera(bool animated)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        var cam = Add<Camera>(go);
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        if (!animated) return null;
        var a = Anim(go, "Camera_Idle", 0.3f, "Camera_LeftBeaten", "Camera_RightBeaten", "Camera_UpBeaten", "Camera_UpBeaten2", "Camera_Shake");
        a.MapTrigger("Shake", "Camera_Shake");
        Add<CameraShake>(go).CameraAnim = a;
        return a;
    }

    // An animator with one clip, played when it is enabled.
    static Animator Clip(GameObject go, string state, float length)
    {
        var a = Add<Animator>(go);
        a.AddState(state, length);
        return a;
    }

    // An animator whose first state is the resting one; each of the others lasts `length` and returns to it.
    static Animator Anim(GameObject go, string rest, float length, params string[] states)
    {
        var a = Add<Animator>(go);
        a.AddState(rest, 0f);
        foreach (var s in states) a.AddState(s, length, rest);
        return a;
    }

    static Transform Pos(string name, float x, float y)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, y, 0f);
        return go.transform;
    }

    static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    static ObjectPool Pool(ObjectPoolManager pm, string name, GameObject prefab)
    {
        var p = Add<ObjectPool>(Obj(name, pm.gameObject));
        p.prefab = prefab;
        return p;
    }

    // Prefabs live outside the scenes, so each is made once (again only if it was destroyed).
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static GameObject Cached(string name, Action<GameObject> fill)
    {
        if (prefabs.TryGetValue(name, out var p) && p) return p;
        p = Prefab(name);
        fill(p);
        return prefabs[name] = p;
    }

    static GameObject BlockPrefab()
    {
        return Cached("Block", p =>
        {
            var b = Add<Block>(p);
            b.blkSr = Add<SpriteRenderer>(p);
            b.blkSr.sprite = Art("BlockFrame");
            b.sr = Add<SpriteRenderer>(Obj("Face", p));
            var c = Add<BoxCollider2D>(p);
            c.size = new Vector2(0.6f, 0.6f);
            c.isTrigger = true;
        });
    }

    // A damage popup: HitCanvas writes the damage into its first text; a label row may follow.
    static GameObject HitPrefab(string name, int label)
    {
        return Cached(name, p =>
        {
            Add<HitCanvas>(p);
            Add<Canvas>(p);
            Text("Text", p);
            if (label >= 0) Label("Label", p, label);
        });
    }

    // A text that shows a row of TextData/Localize.
    static Text Label(string name, GameObject parent, int row, bool active = true)
    {
        var t = Text(name, parent, "", active);
        Add<LocalizeText>(t.gameObject).index = row;
        return t;
    }

    static GameObject CoinPrefab()
    {
        return Cached("Coin", p => { Add<CoinObj>(p); Add<SpriteRenderer>(p); Add<Rigidbody2D>(p); });
    }
}
