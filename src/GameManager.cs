/*
 * Runs one fight scene. Two lanes each hold a queue of blocks, and a tap takes the head block off
 * both lanes. Only the tapped lane's block counts: it is resolved as a hit taken, a healing dodge
 * or an attack, and a new row is then added. The player and enemy HP setters update the UI bars
 * and, at zero, record the result and call Gameover, which plays end animations and then either
 * reloads the scene or runs a countdown into a score panel. The combo count fills a gauge, and a
 * full gauge starts a fever period in which every new row is attack blocks. Static TempDatas
 * carries run stats across scene reloads: Awake restores them, and the enemy HP setter writes them
 * just before the reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Switches to the alternate mode: no persistent win or lose counting, no per-phase HP bars,
    /// every open lane is an attack block, the enemy never dodges, there are no criticals, each hit
    /// deals exactly 1 damage and the combo gauge stays hidden.
    /// </summary>
    public bool sandBackMode;   

    /// <summary>
    /// Each value is used as an index into a phase sprite array (paseList[phase][(int)type]), so
    /// the order must match the sprite layout: Idle 0, Attack 1, Hit 2, Avoid 3.
    /// </summary>
    public enum SpriteType
    {
        Idle,
        Attack,
        Hit,
        Avoid,
    }
    /// <summary>
    /// Becomes CountController's MaxCount only on the first round of a run, when knockDownCount is
    /// still 0. Later rounds get 0 and no buff offer.
    /// </summary>
    public int buffMaxCount = 3;    // 최대 적용 가능한 개수
    public bool isPlayerwin;
    public bool gameReadyToStart;
    /// <summary>
    /// Outside sandback mode every assignment adds one to the persistent win or lose count for
    /// TempDatas.BossIndex, so assigning the same result twice counts it twice.
    /// </summary>
    public bool IsPlayerWin
    {
        get
        {
            return isPlayerwin;
        }
        set
        {
            isPlayerwin = value;
            if (!sandBackMode)
            {
                if (value)
                {
                    DataManager.instance.SetWinCountByBossIndex(TempDatas.BossIndex, DataManager.instance.GetWinCountByBossIndex(TempDatas.BossIndex) + 1);
                }
                else
                {
                    DataManager.instance.SetLoseCountByBossIndex(TempDatas.BossIndex, DataManager.instance.GetLoseCountByBossIndex(TempDatas.BossIndex) + 1);
                }
            }

        }
    }
    #region 게임진행
    public Transform[] startTfs;
    public GameObject blockObj;
    public GameObject restartObj;
    /// <summary>
    /// Holds one queue per lane, two lanes in all. Index 0 is the left lane: its blocks get flipX
    /// and its attacks use the left hit point. The head of each queue is the block the next tap
    /// resolves.
    /// </summary>
    Queue<Block>[] blockQueues = new Queue<Block>[2];
    /// <summary>
    /// Number of rows built at start. ActionBtn removes one row and adds one, so each queue stays
    /// at this length.
    /// </summary>
    const int blockLength = 9;
    /// <summary>
    /// Each lane's share of 100 when MakeLine picks the open lane. Awake sets it to 100 / 2 = 50.
    /// </summary>
    float percentage = 50;
    // 플레이어 체력
    public float currentHp;
    public float CurrentHp
    {
        get
        {
            return currentHp;
        }
        set
        {
            // The value is clamped to 0..MaxHp before it is stored and drawn. For example, with
            // MaxHp 100 a value of -5 stores 0 and sets the fill to 0.
            value = Mathf.Clamp(value, 0, DataManager.instance.GetData(AttributeType.MaxHp));
            currentHp = value;
            hpImage.fillAmount = value / DataManager.instance.GetData(AttributeType.MaxHp);
            // Gameover activates gameoverPanel, which ends AutoDamageCoroutine and makes ActionBtn
            // return early, so those paths stop lowering HP after this point.
            if (value <= 0)
            {
                // From here on XBtnOnClick can only close the menu panel and can no longer open
                // it.
                gomenuPanelLock = true;
                FrameCanvas.instance.goMenuselectPanelObj.SetActive(false);
                IsPlayerWin = false;
                Gameover();
            }
        }
    }
    public float avoidHeal;

    // 적 체력
    public float enemyCurrentHp;

    public float EnemyCurrentHp
    {
        get
        {
            return enemyCurrentHp;
        }
        set
        {
            

            // In sandback mode the enemy has a single bar. Zero HP ends the fight at once, with no
            // phase advance.
            if (sandBackMode)
            {
                value = Mathf.Clamp(value, 0, Attacker.instance.data.maxHp);

                if (value <= 0)
                {
                    // A kill at boss index 9 does not add to the knockdown count.
                    if (TempDatas.BossIndex != 9)
                    {
                        knockDownCount++;
                    }
                    IsPlayerWin = true;

                    // 처치 정보 파괴전 처리   
                    TempDatas.hasData = true;
                    TempDatas.totalCombo = TotalComboCount;
                    TempDatas.totalAttackDamage = AttackTotalDamage;
                    TempDatas.knockDownCount = knockDownCount;
                    TempDatas.hitCount = attackCount;
                    TempDatas.beatenCount = beatenCount;
                    TempDatas.longestComboCount = longestComboCount;

                    // buff1 and buff2 are copied only when attCount is above zero. Each pass of
                    // the loop writes the same two values.
                    TempDatas.buffCount = BuffManager.instance.attCount;
                    for (int i = 0; i < BuffManager.instance.attCount; i++)
                    {
                        TempDatas.buff1 = BuffManager.instance.att1;
                        TempDatas.buff2 = BuffManager.instance.att2;
                    }
                    Gameover();
                    EnemyStateChange(SpriteType.Idle);
                }
                // Stored after Gameover has started. The fill uses the current phase bar.
                enemyCurrentHp = value;
                enemyHpImages[currentPaseIndex].fillAmount = value / Attacker.instance.data.maxHp;
            }
            else
            {
                // Normal mode treats enemyHpImages as one bar per phase. Emptying a bar moves to
                // the next bar, and the fight is won only when the last bar empties.
                value = Mathf.Clamp(value, 0, Attacker.instance.data.maxHp);

                if (value <= 0)
                {
                    enemyHpImages[currentPaseIndex].fillAmount = 0;
                    // Advances the phase. EnemyStateChange and the refilled bar below both read
                    // the new index.
                    currentPaseIndex++;

                    if (currentPaseIndex >= enemyHpImages.Length)
                    {
                        // Steps back onto the last bar, so the fill and sprite lookups after this
                        // stay inside enemyHpImages. For example, with 3 bars the index goes 2 to
                        // 3 and back to 2.
                        currentPaseIndex--;

                        knockDownCount++;
                        IsPlayerWin = true;
                        // 처치 정보 파괴전 처리   
                        TempDatas.hasData = true;
                        TempDatas.totalCombo = TotalComboCount;
                        TempDatas.totalAttackDamage = AttackTotalDamage;
                        TempDatas.knockDownCount = knockDownCount;
                        TempDatas.hitCount = attackCount;
                        TempDatas.beatenCount = beatenCount;
                        TempDatas.longestComboCount = longestComboCount;

                        TempDatas.buffCount = BuffManager.instance.attCount;
                        // At boss index 9 the stats are still written but hasData is cleared, so
                        // the next Awake starts with fresh stats instead of resuming.
                        if (TempDatas.BossIndex == 9)
                        {
                            TempDatas.hasData = false;
                        }

                        // ClearBossLevel keeps the highest boss index cleared so far. It never
                        // goes down here.
                        if (TempDatas.BossIndex > DataManager.ClearBossLevel)
                        {
                            DataManager.ClearBossLevel = TempDatas.BossIndex;
                        }
                        for (int i = 0; i < BuffManager.instance.attCount; i++)
                        {
                            TempDatas.buff1 = BuffManager.instance.att1;
                            TempDatas.buff2 = BuffManager.instance.att2;
                        }
                        Gameover();
                    }
                    else
                    {
                        // The next phase starts at full health instead of zero.
                        value = Attacker.instance.data.maxHp;
                    }

                    // Runs after the phase index has moved, so a new phase shows its own Idle
                    // sprite.
                    EnemyStateChange(SpriteType.Idle);
                }
                enemyCurrentHp = value;
                enemyHpImages[currentPaseIndex].fillAmount = value / Attacker.instance.data.maxHp;
            }
            
        }
    }
    public float enemyDefensivePower;

    // 승리/패배 보상 팝업
    public GameObject winPanel;
    /// <summary>
    /// Set once player HP reaches zero. It makes XBtnOnClick only close the menu panel.
    /// </summary>
    bool gomenuPanelLock = false;

    // 처치한 잉여무림맨 수
    int knockDownCount = 0;

    public Image hpImage;
    
    /// <summary>
    /// One fill bar per phase. Its length sets the number of phases, and currentPaseIndex also
    /// indexes paseList, which GameStart fills with three sprite arrays.
    /// </summary>
    public Image[] enemyHpImages;
    public Image faceIconImage;

    /// Buff 관련 ///
    public GameObject BuffInfoPanelObj;
    public Image BuffInfoImage1;
    public Image BuffInfoImage2;
    public AttributeType buffAtt1;
    public AttributeType buffAtt2;    

    #endregion
    #region 섬남 보스전 관련
    public GameObject OpeningPanel;
    public GameObject[] AttackerOpeningPanel;
    

    #endregion
    #region 배경이미지
    public GameObject[] backgroundImg;
    public int bossindexT;
    #endregion
    #region Player&Enemy 애니메이션 효과
    public SpriteRenderer playerSr;
    public Animator playerAnim;
    public Animator cameraAni;
    public Animator combotextAnim;
    /// <summary>
    /// Also picks which beaten sound plays, cycling through the sounds as the count rises.
    /// </summary>
    int beatenCount = 0;
    int punchCount = 0;

    /// <summary>
    /// autoPower is the HP drained every 0.5 s and beatenPower is the HP lost per Beaten block.
    /// Both are loaded from the attacker data, compounded by BalanceCoroutine and reset to base by
    /// ContinueGame.
    /// </summary>
    float autoPower;
    float beatenPower;

    public Transform destroyPosTf;
    public Transform[] targetPosTfs;
    #endregion

    public static GameManager instance;

    #region 콤보
    public Image comboFillImage;
    public Text comboText;

    int comboCount = 0;
    int totalComboCount = 0;
    public int maxComboCount = 50;
    public GameObject readyPanel;
    #endregion
    #region 게임오버
    int longestComboCount = 0;
    public GameObject gameoverPanel;
    public GameObject gameoverPanel_2;
    public GameObject gameoverScorePanelObj;

    public GameObject newRecordTextObj;
    public GameObject conitnueImageObj;

    /// <summary>
    /// The continue countdown. Pushing it below zero through the GameOverCount setter opens the
    /// score panel.
    /// </summary>
    int gameOverCount = 10;
    public Text gameOverCountText;
    public Text gameOverScoreDetailText;
    public Text gameOverTotalRankText;

    public Text roundText;
    /// <summary>
    /// Set by the first continue request in OBtnOnClick and never cleared here, so a scene load
    /// allows at most one continue through that button.
    /// </summary>
    bool ContinueLock = false;

    /// <summary>
    /// Final score. GetTotalRank and ScoreUpCoroutine both read it after the GameOverCount setter
    /// computes it.
    /// </summary>
    int tScore = 0;
    string resultStr = string.Empty;
    #endregion

    #region 피버타임

    public GameObject feverPanelObj;
    public GameObject comboGageObj;
    public GameObject comboPanel;
    /// <summary>
    /// While true, MakeLine places attack blocks in every lane, the ComboCount setter ignores
    /// changes, and every landed hit shakes the camera and drops a coin.
    /// </summary>
    bool isFiverTime = false;

    /// <summary>
    /// Tick interval of the fever drain in ComboGagueDown, and also the unit that each tick's drain
    /// is scaled by.
    /// </summary>
    public float comboDelayTime = 0.02f;
    #endregion

    #region 공격결과
    // 잉여무림맨 공격력 데미지 표시
    public Text attackDamageText;
    float attackTotalDamage = 0;
    int attackCount = 0;

    /// <summary>
    /// Percent chance that a landed hit is critical. Normal mode only.
    /// </summary>
    float criticalRate = 10;
    /// <summary>
    /// Percent chance that the enemy dodges an attack. GameStart replaces it with the enemy's value
    /// minus AccuracyRate.
    /// </summary>
    float avoidPercent = 20;

    public GameObject hitCanvasObj;
    public GameObject criticalHitCanvasObj;
    public GameObject rightHisPosObj;
    public GameObject leftHitPosObj;
    #endregion

    #region 코인생성

    public Transform makeCoinPosTf;
    public GameObject coinObj;
    public float makeCoinRandomRangeRadius = 1f;    // 동전 생성 구간의 원 반지름
    #endregion
    #region 게임오버씬전환
    /// <summary>
    /// isOver turns true 0.5 s after GameOverCoroutine starts, and end-screen buttons ignore most
    /// presses until then. scoreOn turns true 1 s after the score panel opens and gates its scene
    /// changes.
    /// </summary>
    bool isOver = false;
    bool scoreOn = false;
    #endregion

    #region SpriteOrder
    /// <summary>
    /// One sprite array per phase, indexed by SpriteType.
    /// </summary>
    public List<Sprite[]> paseList;
    public int currentPaseIndex = 0;
    /// <summary>
    /// How long a reaction sprite stays up before the sprite returns to Idle. Normal mode doubles
    /// it for Hit and Avoid.
    /// </summary>
    float spriteChangeWaitTime = 0.1f;
    /// <summary>
    /// Handle to the running sprite coroutine. A new reaction stops the old one so the old Idle
    /// restore cannot cut the new sprite short.
    /// </summary>
    Coroutine enemySpriteChangeCoroutine;
    #endregion
    public GameObject playerReviveEffect;
    public List<GameObject> attackerList = new List<GameObject>();

    #region 몬스터 투명도 제한관련
    public Color activeColor;
    #endregion

    private void Awake()
    {
        // Sets the static instance first, so other scene objects can reach this manager through
        // it.
        instance = this;
        // hasData marks stats saved by the previous fight. The flag is cleared here, so they are
        // restored only once. Values go through the setters so the combo and damage UI update too.
        if (TempDatas.hasData)
        {
            TempDatas.hasData = false;
            TotalComboCount = TempDatas.totalCombo;
            AttackTotalDamage = TempDatas.totalAttackDamage;
            knockDownCount = TempDatas.knockDownCount;
            attackCount = TempDatas.hitCount;
            beatenCount = TempDatas.beatenCount;
            longestComboCount = TempDatas.longestComboCount;
        }
        else
        {
            TempDatas.knockDownCount = 0;
            TempDatas.buffCount = 0;
            // Resetting through the setters hides the combo gauge and the combo panel at the start
            // of a fresh run.
            ComboCount = 0;
            TotalComboCount = 0;
        }
        // Only the attacker whose list index is BossIndex is activated.
        attackerList[TempDatas.BossIndex].SetActive(true);
        if(sandBackMode == true)
        {
            // In sandback mode the setup call goes to the object at TempDatas.knockDownCount,
            // while the object activated above is chosen by BossIndex.
            attackerList[TempDatas.knockDownCount].GetComponent<Attacker>().Setting_Sandback();
        }
        else
        {
            attackerList[TempDatas.BossIndex].GetComponent<Attacker>().Setting();
        }

        // With two lanes this gives 50, so each lane has an even chance to be the open one.
        percentage = 100 / blockQueues.Length;
        for (int i = 0; i < blockQueues.Length; i++)
        {
            blockQueues[i] = new Queue<Block>();
        }


        // Bosses from startBossIndex up to, but not including, BossIndex were beaten earlier in
        // this run, so their icons (found by name) are tinted. For example, start 2 and BossIndex
        // 5 tints icons 2, 3 and 4.
        for (int i = TempDatas.startBossIndex; i < TempDatas.BossIndex; i++)
        {
            if(sandBackMode == false)
                GameObject.Find("BossIcon (" + i + ")").GetComponent<Image>().color = activeColor;
        }
    }
    void Start()
    {
        StartCoroutine(GameStart());

    }


    public IEnumerator GameStart()
    {
        
        // Swaps music track 0 for the fight track 1. AftergameoverBgmCoroutine swaps them back at
        // the end.
        if (AudioManager.Instance.bgmAss[0].isPlaying)
        {
            AudioManager.Instance.bgmAss[0].Stop();
        }
        AudioManager.Instance.bgmAss[1].Play();
        gameoverPanel.SetActive(false);
        // Builds nine rows. MakeBlock stacks each new block one unit above the ones already queued
        // in its lane.
        for (int i = 0; i < blockLength; i++)
        {
            MakeLine();
        }

        SetTargetPosV();

        // Assigning full HP through the setters also sets both bars. The enemy value is at its
        // maximum, so the zero branch is not entered.
        CurrentHp = DataManager.instance.GetData(AttributeType.MaxHp);
        EnemyCurrentHp = Attacker.instance.data.maxHp;
        avoidPercent = Attacker.instance.data.avoidPercent;
        // Accuracy lowers the dodge chance. For example, 20 - 5 gives a 15% miss chance, and a
        // value of 0 or below means the enemy never dodges.
        avoidPercent -= DataManager.instance.GetData(AttributeType.AccuracyRate);
        autoPower = Attacker.instance.data.autoPower;
        beatenPower = Attacker.instance.data.beatenPower;

        faceIconImage.sprite = Attacker.instance.faceIconSprite;

        // The order of the three phases must match enemyHpImages, since both are indexed by
        // currentPaseIndex.
        paseList = new List<Sprite[]>();
        paseList.Add(Attacker.instance.pase1);
        paseList.Add(Attacker.instance.pase2);
        paseList.Add(Attacker.instance.pase3);

        if(DataManager.instance.CheckInterstitialAds == true)
            GoogleAdsManager.instance.RequestInterstitialAd();

        BackroundImgLoad();

        // After the first knockdown of a run no buff is offered. The buffs carried in TempDatas
        // are re-added in the else branch below instead.
        if (knockDownCount > 0)
        {
            CountController.Instance.MaxCount = 0;
        }
        else
        {
            CountController.Instance.MaxCount = buffMaxCount;
        }

        // Buff 적용
        if ((CountController.Instance.MaxCount > 0) && (DataManager.ClearBossLevel > 0)) // 1번 준비창만 뜨게함
        {
            int rn1 = -1;
            int rn2 = -1;
            int loopcount = 0;
            // The rolls start equal at -1, so the loop runs at least once. It rerolls until the
            // two icons differ, giving up after 1000 tries, and with a single icon both indices
            // stay equal.
            while ((rn1 == rn2) && (loopcount < 1000))
            {
                loopcount++;
                rn1 = Random.Range(0, BuffManager.instance.iconSprite.Length);
                rn2 = Random.Range(0, BuffManager.instance.iconSprite.Length);
            }

            // GetBuffType maps an icon index to an attribute, so the order of iconSprite must
            // follow that mapping.
            buffAtt1 = GetBuffType(rn1);
            buffAtt2 = GetBuffType(rn2);

            BuffInfoImage1.sprite = BuffManager.instance.iconSprite[rn1];
            Debug.Log("Buff 1 : " + buffAtt1.ToString());

            BuffInfoImage2.sprite = BuffManager.instance.iconSprite[rn2];
            Debug.Log("Buff 2 : " + buffAtt2.ToString());

            BuffInfoPanelObj.SetActive(true);
        }
        else if (TempDatas.buffCount >= 1)
        {
            // Re-adds the carried buffs: buff1 when at least one was saved and buff2 when two were
            // saved.
            BuffManager.instance.AddBuffIcon(TempDatas.buff1);
            if (TempDatas.buffCount >= 2)
            {
                BuffManager.instance.AddBuffIcon(TempDatas.buff2);
            }
        }

        // Play waits here until CountController reports ready. During this wait the buff panels
        // can be claimed through OBtnOnClick and XBtnOnClick.
        yield return new WaitUntil(() => CountController.Instance.ready);
        
        BuffInfoPanelObj.SetActive(false);        

        OnOpeningPanel();

        // Health drain and difficulty growth start only after the wait, once the opening panel is
        // shown.
        StartCoroutine(AutoDamageCoroutine());

        StartCoroutine(BalanceCoroutine());
    }
    AttributeType GetBuffType(int i)
    {
        // Maps icon indices 0 to 3 to buff attributes. Any other index logs an error and falls
        // back to AttackPower.
        switch (i)
        {
            case 0:
                return AttributeType.AttackPower;
            case 1:
                return AttributeType.Heal;
            case 2:
                return AttributeType.FiverTime;
            case 3:
                return AttributeType.CriticalPower;
        }
        Debug.LogError("Index Error!");
        return AttributeType.AttackPower;
    }

    public void BackroundImgLoad()
    {
        // bossindexT is also the start index of the next run when OBtnOnClick restarts from the
        // score panel.
        bossindexT = TempDatas.BossIndex;
        if(FrameCanvas.instance.SceneName.Equals("Play_Sandback"))
        {
            // In the sandback scene the index is clamped to 0..5, so the choice below never goes
            // past background 3.
            bossindexT = Mathf.Clamp(bossindexT, 0, 5);
        }
        // Ranges map as 0–1 to background 0, 2–3 to 1, 4 to 2, 5 to 3, 6–7 to 4, and anything
        // higher to 5.
        if (bossindexT < 2)
        {
            backgroundImg[0].SetActive(true);
        }
        else if (bossindexT >= 2 && bossindexT < 4)
        {
            backgroundImg[1].SetActive(true);

        }
        else if (bossindexT >= 4 && bossindexT < 5)
        {
            backgroundImg[2].SetActive(true);
        }
        else if (bossindexT >= 5 && bossindexT < 6)
        {
            backgroundImg[3].SetActive(true);
        }
        else if (bossindexT >= 6 && bossindexT < 8)
        {
            backgroundImg[4].SetActive(true);
        }
        else
        {
            backgroundImg[5].SetActive(true);
        }

      
    }
    public void OnOpeningPanel()
    {
        int bossIndex;

        bossIndex = TempDatas.BossIndex;

        OpeningPanel.SetActive(true);
        // The panel index is clamped to 0..10, so a larger boss index reuses panel 10.
        AttackerOpeningPanel[Mathf.Clamp(bossIndex, 0, 10)].SetActive(true);
        // The round number shown is the knockdown count plus one. For example, after two
        // knockdowns it shows 3.
        roundText.text = LocalizeManager.GetText(5) + (knockDownCount + 1).ToString();
        AudioManager.Instance.fightAs.Play();
    }

    public void OffOpeningPanel()
    {
        OpeningPanel.SetActive(false);
    }

    /// <summary>
    /// 제일 오른쪽 라인에 플레이 블럭 생성
    /// </summary>
    private void MakeLine()
    {
        // A single roll picks the open lane: lane i opens when ran < 50 * (i + 1). For example,
        // ran 30 opens lane 0, and ran 70 fails 70 < 50 and opens lane 1.
        float ran = Random.Range(0f, 100f);
        bool openLanePlaced = false;

        for (int i = 0; i < blockQueues.Length; i++)
        {
            if (isFiverTime)
            {
                MakeBlock(i, BlockType.Attack);
            }
               
            else if (!openLanePlaced && ran < (percentage * (i + 1)))
            {
                if (sandBackMode)
                {
                    MakeBlock(i, BlockType.Attack);
                }
                else
                {
                    // The open lane becomes Avoid when a second roll is at or above AttackRate.
                    // For example, with AttackRate 80 a roll of 85 gives Avoid and a roll of 40
                    // gives Attack.
                    if (Random.Range(0f, 100f) >= (DataManager.instance.GetData(AttributeType.AttackRate)))
                    {
                        MakeBlock(i, BlockType.Avoid);
                    }
                    else
                    {
                        MakeBlock(i, BlockType.Attack);
                    }
                }             
                // Ensures at most one open lane per row. Every other lane gets a Beaten block.
                openLanePlaced = true;
            }
            else
            {
                MakeBlock(i, BlockType.Beaten);
            }
        }
    }

    /// <summary>
    /// 시작위치에 가져온 타입의 블럭을 생성후 큐에 넣음
    /// </summary>
    /// <param name="queueIndex"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private GameObject MakeBlock(int queueIndex, BlockType type)
    {
        // Takes a pooled block, sets its type and places it at the lane start, raised by one unit
        // for each block already queued. This puts it on top of the stack.
        GameObject block = ObjectPoolManager.Instance.blockPool.PopObject();
        block.GetComponent<Block>().Type = type;

        Queue<Block> blockQueue = blockQueues[queueIndex];
        // For example, with 3 blocks already queued the new block sits at start + (0, 3, 0).
        Vector3 targetVector3 = startTfs[queueIndex].position + Vector3.up * blockQueue.Count;

        block.transform.position = targetVector3;
        blockQueue.Enqueue(block.GetComponent<Block>());
        block.GetComponent<Block>().targetPosV = targetVector3;
        // Left-lane blocks are flipped so they face the other way from right-lane blocks.
        block.GetComponent<Block>().sr.flipX = (queueIndex == 0);

        return block;
    }

    /// <summary>
    /// 버튼 클릭 시 큐 가장 위쪽에 있는 블럭 제거
    /// </summary>
    /// <param name="index"></param>
    public void ActionBtn(int index)
    {
        // Taps are ignored while either end panel is showing.
        if (gameoverPanel.activeInHierarchy || gameoverScorePanelObj.activeInHierarchy)
            return;

        Block tappedBlock = null;

        // Both lanes lose their head block on every tap, so the queues stay the same length. Only
        // the tapped lane's block is used for the outcome.
        for (int i = 0; i < blockQueues.Length; i++)
        {
            if (i == index)
            {
                tappedBlock = blockQueues[i].Dequeue();
                tappedBlock.Pass();
            }
            else
            {
                blockQueues[i].Dequeue().Pass();
            }
        }

        // The player and the attacker both turn toward the tapped side.
        playerSr.flipX = (index == 0);
        Attacker.instance.sr.flipX = (index == 0);

        switch (tappedBlock.Type)
        {
            // A Beaten block costs beatenPower HP and resets both combo counts. During fever the
            // ComboCount reset is ignored by its setter.
            case BlockType.Beaten:
                beatenCount++;
                CurrentHp -= beatenPower;
                AudioManager.Instance.beatenAss[beatenCount % AudioManager.Instance.beatenAss.Length].Play();
                playerAnim.Play("Player_Beaten");
                EnemyStateChange(SpriteType.Attack);
                if (index == 0)
                {
                    cameraAni.Play("Camera_LeftBeaten");
                }
                else
                {
                    cameraAni.Play("Camera_RightBeaten");
                }
                ComboCount = 0;
                TotalComboCount = 0;
                break;
            // An Avoid block heals by Heal × the buff heal multiplier and adds to both combo
            // counts, just like a landed attack.
            case BlockType.Avoid:
                CurrentHp += DataManager.instance.GetData(AttributeType.Heal) * BuffManager.instance.HealAmount;
                playerAnim.Play("Player_Avoid");
                EnemyStateChange(SpriteType.Attack);
                AudioManager.Instance.avoidAs.Play();
                TotalComboCount++;
                ComboCount++;
                combeTextEffect();
                break;
            case BlockType.Attack:
                // Every Attack block goes through FiverAttack, during fever or not. Index 0
                // attacks to the left.
                FiverAttack((index == 0));
                break;
        }
        // A new row replaces the one removed, then every block's target is recomputed.
        MakeLine();
        SetTargetPosV();
    }

    private void combeTextEffect()
    {
        // Picks one of the first three combo text animations. The integer Random.Range excludes 3.
        combotextAnim.Play(Cons.AnimComboText[Random.Range(0, 3)]);
    }
    /// <summary>
    /// 큐 첫번째 블럭 스케일을 키우고 나머지 블럭들은 블럭 높이 만큼 올라간 자리를 타겟으로 설정
    /// </summary>
    void SetTargetPosV()
    {
        // In each lane the head block is enlarged, drawn one sort step higher and sent to the
        // lane's hit target. Each block behind it gets a target 0.8 units higher per position
        // above the lane start.
        for (int i = 0; i < blockQueues.Length; i++)
        {
            int index = 0;
            foreach (Block b in blockQueues[i])
            {
                if (index == 0)
                {
                    b.transform.localScale = Vector3.one * 1.1f;
                    b.sr.sortingOrder++;
                    b.blkSr.sortingOrder++;
                    b.targetPosV = targetPosTfs[i].position;
                    index++;
                }
                else
                {
                    // For example, the third block (index 2) targets start + (0, 1.6, 0).
                    b.targetPosV = startTfs[i].position + Vector3.up * 0.8f * index++;
                }
            }
        }
    }

    IEnumerator AutoDamageCoroutine()
    {
        // Drains HP every 0.5 s of real time until an end panel shows, so time scale does not
        // affect it. ContinueGame starts it again after a revive.
        while (!gameoverPanel.activeInHierarchy && !gameoverScorePanelObj.activeInHierarchy)
        {
            CurrentHp -= autoPower;
            yield return new WaitForSecondsRealtime(0.5f);
        }
    }

    public int ComboCount
    {
        get
        {
            return comboCount;
        }
        set
        {
            // The count is clamped to 0..maxComboCount. While fever is active any assignment is
            // ignored, so fever cannot restart itself.
            value = Mathf.Clamp(value, 0, maxComboCount);
            if (isFiverTime)
            {
                // 피버타임 중에는 콤보카운트 변경방지
            }
            else
            {
                comboCount = value;

                if (sandBackMode == false)
                {
                    comboGageObj.SetActive(value != 0);
                    // For example, 25 of 50 fills the gauge halfway. Reaching 50 fills it to 1,
                    // which starts the fever.
                    comboFillImage.fillAmount = (float)comboCount / (float)maxComboCount;
                    if (comboFillImage.fillAmount >= 1)
                    {
                        // FeverTimeCoroutine sets isFiverTime before its first yield, so the very
                        // next ComboCount change is already blocked.
                        StartCoroutine(FeverTimeCoroutine());
                    }
                }                
            }
        }
    }

    /// <summary>
    /// 총 콤보수
    /// </summary>
    public int TotalComboCount
    {
        get
        {
            return totalComboCount;
        }
        set
        {
            // Only a Beaten block sets this back to 0. Zero hides the combo panel.
            totalComboCount = value;
            if (value == 0)
            {
                comboPanel.SetActive(false);
            }
            else
            {
                // The panel stays hidden while readyPanel is visible, even though the count keeps
                // rising.
                if (readyPanel.activeInHierarchy)
                {
                    comboPanel.SetActive(false);
                }
                else
                {
                    comboPanel.SetActive(true);
                }
                comboText.text = value.ToString("N0") + LocalizeManager.GetText(4);

                // Keeps the run's best combo. It feeds the score and the stats saved to TempDatas.
                if(value > longestComboCount)
                {
                    longestComboCount = value;
                }
            }
            
        }
    }

    /// <summary>
    /// 게임오버(승,패)
    /// </summary>
    void Gameover()
    {
        if (sandBackMode)
        {
            // On a win the attacker's animator is re-enabled if needed, so the dying trigger in
            // PlayerAndAttackerLastAnimCoroutine can play.
            if (!Attacker.instance.anim.isActiveAndEnabled && isPlayerwin == true)
            {
                Attacker.instance.anim.enabled = true;
            }
            // Showing gameoverPanel is what stops AutoDamageCoroutine and blocks ActionBtn.
            gameoverPanel.SetActive(true);
            StartCoroutine(PlayerAndAttackerLastAnimCoroutine());
        }
        else
        {
            if (!Attacker.instance.anim.isActiveAndEnabled && isPlayerwin == true)
            {
                Attacker.instance.anim.enabled = true;
            }
            gameoverPanel.SetActive(true);
            
            StartCoroutine(PlayerAndAttackerLastAnimCoroutine());

        }

        // Broadcasts the end of the fight to EventManager listeners.
        EventManager.Instance.EventPost(EVENT_TYPE.GameOver, this, null);
    }
    public void ContinueGame()
    {
        // Reviving refills HP through the setter. The loss already recorded by IsPlayerWin stays
        // recorded.
        CurrentHp = DataManager.instance.GetData(AttributeType.MaxHp);

        EventManager.Instance.EventPost(EVENT_TYPE.GameContinue, this, null);
        gameoverPanel.SetActive(false);
        gameoverPanel_2.SetActive(false);
        AudioManager.Instance.bgmAss[0].Stop();
        AudioManager.Instance.bgmAss[1].Play();
        AudioManager.Instance.reviveAs.Play();
        playerAnim.SetTrigger("Player_Continue");
        turnOnOff_reviveEffect();

        // Resets the end-screen gate and the countdown for the next death.
        isOver = false;
        GameOverCount = 10;
        // Damage goes back to the attacker's base values. BalanceCoroutine keeps running and
        // compounds them again from there.
        autoPower = Attacker.instance.data.autoPower;
        beatenPower = Attacker.instance.data.beatenPower;
        // The previous drain loop ended when gameoverPanel opened, so a new one is needed.
        StartCoroutine(AutoDamageCoroutine());

    }

    IEnumerator PlayerAndAttackerLastAnimCoroutine()
    {
        // Music changes run beside the animation in their own coroutine.
        StartCoroutine(AftergameoverBgmCoroutine());
        if (isPlayerwin)
        {
            CameraShakeAni();
            playerAnim.SetTrigger("Player_Win");            
            Attacker.instance.anim.SetTrigger("Attacker_Dying");

            // A win spawns 10 coins of the current boss type, 0.1 s apart, in real time.
            for (int i = 0; i < 10; i++)
            {
                MakeCoin();
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
        else
        {
            CameraShakeAni();
            playerAnim.SetTrigger("Player_Dying");
            AudioManager.Instance.LastPunchAs.Play();
        }

        // Waits for the end animations. A win waits one more second before changing scene.
        yield return new WaitForSecondsRealtime(3f);

        if (isPlayerwin == true)
        {
            yield return new WaitForSecondsRealtime(1);

            // Reloading the scene for a win lets Awake restore the stats saved by the enemy HP
            // setter.
            if(sandBackMode == true)
            {         
                SceneManager.LoadScene("Play_Sandback");
            }
            else
            {
                // After boss index 8 no further fight is loaded. The run goes straight to the
                // score screen.
                if (TempDatas.BossIndex > 8)
                {
                    // 게임 모든 보스 깨고 난 이후
                    gameoverPanel_2.SetActive(true);
                    // A value of -1 makes the GameOverCount setter build the score panel at once,
                    // skipping the continue countdown.
                    GameOverCount = -1;
                    StartCoroutine(GameOverCoroutine());
                }
                else
                {
                    SceneManager.LoadScene("Play");
                }
            }      
         
            
        }
        else
        {
			gameoverPanel_2.SetActive(true);
			// The continue option is hidden once it has been used in this scene.
			conitnueImageObj.SetActive(!ContinueLock);
            StartCoroutine(GameOverCoroutine());
		}
    }    

    IEnumerator AftergameoverBgmCoroutine()
    {
        // Stops the fight track and plays the win or lose sound. Track 0 resumes after 2 s on a
        // win (0.5 + 1.5) or 1.5 s on a loss.
        AudioManager.Instance.bgmAss[1].Stop();
        if (isPlayerwin)
        {
            AudioManager.Instance.LastPunchAs.Play();
            yield return new WaitForSecondsRealtime(0.5f);
            AudioManager.Instance.clappingAs.Play();
            
        }
        else
        {
            AudioManager.Instance.gameoverAs.Play();
        }
        yield return new WaitForSecondsRealtime(1.5f);
        AudioManager.Instance.bgmAss[0].Play();
    }

    public int GameOverCount
    {
        get
        {
            return gameOverCount;
        }
        set
        {
            gameOverCount = value;
            // Zero or above is shown as the countdown number. Below zero builds the score panel,
            // but only the first time, since later calls find it already active.
            if(value >= 0)
            {
                gameOverCountText.text = value.ToString();
            }
            else
            {
                // The lines of text come from localized labels followed by knockdowns, hits
                // landed, hits taken and the longest combo.
                if (!gameoverScorePanelObj.activeInHierarchy)
                {
                    resultStr = LocalizeManager.GetText(10)+ knockDownCount + "\n" 
                        + LocalizeManager.GetText(11) + attackCount + "\n" 
                        + LocalizeManager.GetText(12) + beatenCount + "\n" 
                        + LocalizeManager.GetText(13) + longestComboCount;
                    gameOverScoreDetailText.text = resultStr + "\n<color=#FFFF00>" + LocalizeManager.GetText(84) + "</color>";

                    // 최고 점수 갱신
                    if (sandBackMode == true)
                    {
                        tScore = GetTotalScore_Sandback();
                        if (tScore > DataManager.instance.MaxScore_Sandback)
                        {
                            DataManager.instance.MaxScore_Sandback = tScore;
                        }
                    }
                    else
                    {
                        tScore = GetTotalScore();
                        if (tScore > DataManager.instance.MaxScore_Challange)
                        {
                            DataManager.instance.MaxScore_Challange = tScore;
                        }
                    }
                    
                    // GetTotalRank also starts the coin payout for this score.
                    gameOverTotalRankText.text = GetTotalRank(tScore);                    



                    // Showing the score panel and hiding gameoverPanel switches OBtnOnClick and
                    // XBtnOnClick over to their score-panel branches.
                    gameoverScorePanelObj.SetActive(true);
                    gameoverPanel.SetActive(false);
                    StartCoroutine(ScoreOnCoroutine());
                }
            }
        }
    }

    IEnumerator ScoreUpCoroutine()
    {
        // Eases the shown score toward tScore by 20% of the gap every 0.03 s until it is within 1,
        // then shows the exact value. For example, 100 is shown as 20, 36, 48 and so on. A score
        // of 1 or less skips the loop.
        float sScore = 0;
        while(tScore - sScore > 1)
        {
            sScore = Mathf.Lerp(sScore, tScore, 0.2f);
            gameOverScoreDetailText.text = resultStr + "\n<color=#FFFF00>" + LocalizeManager.GetText(84) + (int)(sScore) + "</color>";
            yield return new WaitForSeconds(0.03f);
        }
        gameOverScoreDetailText.text = resultStr + "\n<color=#FFFF00>" + LocalizeManager.GetText(84) + tScore + "</color>";
    }

    int GetTotalScore()
    {
        // Adds the longest combo, the bosses beaten this run and the damage bracket score.
        int tempScore = 0;
        tempScore += longestComboCount;     // 최대 콤보수
        tempScore += GetBossScore();        // 보스 깰때 주어지는 점수
        tempScore += GetTotalDamageScore(); // 총데미지에 비례하여 주어지는 점수, 데미지를 점점 강하게 먹임

        Debug.Log("Score : " + tempScore);

        return tempScore;
    }

    int GetTotalScore_Sandback()
    {
        // Sandback scoring counts only the longest combo.
        int tempScore = 0;
        tempScore += longestComboCount;     // 최대 콤보수

        return tempScore;
    }

    int GetBossScore()
    {
        // Adds the score of each boss from startBossIndex up to, but not including, BossIndex. For
        // example, start 0 and BossIndex 3 adds bosses 0, 1 and 2.
        int tempScore = 0;
        for (int i = TempDatas.startBossIndex; i < TempDatas.BossIndex; i++)
        {
            tempScore += DataManager.instance.BossScoreDataList[i].score;
        }
        
        return tempScore;
    }
    int GetTotalDamageScore()
    {
        float totalDamage = AttackTotalDamage;
        int tempScore = 0;
        
        int index = 0;
        // Full brackets add their fixed score until the first bracket whose max is above the total
        // damage. Past the last bracket nothing more is added.
        for (; index < DataManager.instance.DamageScoreDataList.Count; index++)
        {
            if (DataManager.instance.DamageScoreDataList[index].max > totalDamage)
            {
                break;
            }
            tempScore += DataManager.instance.DamageScoreDataList[index].score;
        }
        // When the total reaches every bracket's max, only the fixed scores count and there is no
        // partial bracket.
        if (index == DataManager.instance.DamageScoreDataList.Count)
            return tempScore;

        // The partial bracket adds its coef for each point of damage above the previous bracket's
        // max. For example, brackets (max 100, score 10) and (max 300, coef 0.2) with 250 damage
        // give 10 + (250 - 100) × 0.2 = 40. Below the first max, all of the damage uses the first
        // coef.
        if(index > 0)
            tempScore += (int)((totalDamage - DataManager.instance.DamageScoreDataList[index - 1].max) * DataManager.instance.DamageScoreDataList[index].coef);
        else
            tempScore += (int)(totalDamage * DataManager.instance.DamageScoreDataList[index].coef);

        return tempScore;
    }
    string GetTotalRank(int tempScore)
    {
        // Coins worth 30% of the score are paid out, truncated. For example, a score of 250 pays
        // 75.
        StartCoroutine(MakeCoinCoroutine((int)(tempScore * 0.3f)));
        // Returns the first rank whose max is above the score, so the table is read from the
        // lowest rank up. A score past every max gets the fallback rank.
        for(int i=0;i<DataManager.instance.RankScoreDataList.Count; i++)
        {
            if(tempScore < DataManager.instance.RankScoreDataList[i].max)
            {
                return DataManager.instance.RankScoreDataList[i].rankStr;
            }
        }

        return "SSS";
    }
    public void CameraShakeAni()
    {
        // Reuses the right-side beaten camera animation as the end-of-fight shake.
        cameraAni.Play("Camera_RightBeaten");
    }
  

	IEnumerator ScoreOnCoroutine()
	{
        // One second after the score panel opens the count-up starts, the interstitial ad may show
        // and the persistent game-over counter rises. Only then does scoreOn let the score-panel
        // buttons change scene.
        yield return new WaitForSeconds(1f);
        StartCoroutine(ScoreUpCoroutine());
        if(DataManager.instance.CheckInterstitialAds == true)
            GoogleAdsManager.instance.ShowInterstitialAd();
        DataManager.instance.GameOverCount++;
		scoreOn = true;

	}
    /// <summary>
    /// 위 쪽 버튼 클릭 시(보스 탈락 후 상단 UI 클릭 시) 씬 전환
    /// 게임 도중 메뉴 UI가 열려 있으면 모드 선택 씬으로 전환
    /// </summary>
    public void OBtnOnClick()
    {
        // Checked first: while the buff offer is counting down, not yet ready, below 5 and a
        // rewarded ad is available, the button claims buff 1 through the ad and hides that choice.
        if (UnityAdsManager_Rewarded.instance.RewardAdsReady()
            && CountController.Instance.ready == false
                    && BuffInfoImage1.transform.parent.gameObject.activeInHierarchy
                    && CountController.Instance.NowCount < 5
                    && CountController.Instance.IsCounting == true)
        {
            UnityAdsManager_Rewarded.instance.GetBuff(true);
            BuffInfoImage1.transform.parent.gameObject.SetActive(false);
        }
        else if ((gameoverScorePanelObj.activeInHierarchy || gameoverPanel.activeInHierarchy) && isOver)
        {
			// On the score panel, once scoreOn is set, the button starts a new run. Normal mode
			// clears the knockdown count and starts the next run from bossindexT.
			if (gameoverScorePanelObj.activeInHierarchy)
			{
				if (scoreOn == true)
				{
                    if (sandBackMode == true)
                    {
                        SceneManager.LoadScene("Play_Sandback");
                    }
                    else
                    {
                        TempDatas.knockDownCount = 0;
                        TempDatas.startBossIndex = bossindexT;
                        SceneManager.LoadScene("Play");
                    }
				}
			}

			else if (GameOverCount > 1 && ContinueLock == false)
			{
				// On the continue screen, with more than 1 left on the countdown and no continue
				// used yet, a rewarded-ad continue is requested.
				ContinueLock = true;
                UnityAdsManager_Rewarded.instance.ContinueGame();
            }


            if (AudioManager.Instance)
                AudioManager.Instance.clickAss[0].Play();
        }
        else
        {
            // During play this button leaves for the mode select scene, but only while the menu
            // panel is open.
            if (FrameCanvas.instance.goMenuselectPanelObj.activeInHierarchy)
            {
				FingerGuideCanvas.instance.OffFingerGuide();
				FrameCanvas.instance.goMenuselectPanelObj.SetActive(false);
				if (AudioManager.Instance.bgmAss[1].isPlaying)
				{
					AudioManager.Instance.bgmAss[1].Stop();
				}
				AudioManager.Instance.bgmAss[0].Play();
				EventManager.Instance.LoadScene("SelectMode");
            }
        }
    }    

    /// <summary>
    /// 아래 버튼 클릭 시(보스 탈락 후 하단 UI 클릭 시) 씬 전환
    /// </summary>
    public void XBtnOnClick()
    {
        // Same buff-offer check as OBtnOnClick, claiming buff 2 instead.
        if (UnityAdsManager_Rewarded.instance.RewardAdsReady()
        && CountController.Instance.ready == false
                    && BuffInfoImage2.transform.parent.gameObject.activeInHierarchy
                    && CountController.Instance.NowCount < 5
                    && CountController.Instance.IsCounting == true)
        {
            UnityAdsManager_Rewarded.instance.GetBuff(false);
            BuffInfoImage2.transform.parent.gameObject.SetActive(false);
        }
        else if (gameoverPanel_2.activeInHierarchy)
        {
            // On the continue screen each press lowers the countdown by one. This branch comes
            // before the isOver check, so it counts even during the first 0.5 s.
            GameOverCount--;
        }
        else if ((gameoverScorePanelObj.activeInHierarchy || gameoverPanel.activeInHierarchy) && isOver)
        {
            // On the score panel, once scoreOn is set, this button goes back to mode select.
            if (gameoverScorePanelObj.activeInHierarchy)
            {
                if (scoreOn == true)
                {
					EventManager.Instance.LoadScene("SelectMode");
				}
            }
            if (AudioManager.Instance)
                AudioManager.Instance.clickAss[0].Play();
        }
        else
        {
			// The menu cannot be toggled while the buff countdown is still above zero.
			if (CountController.Instance.NowCount > 0)
			{
				return;
			}

            // After the player's HP has reached zero this only closes the menu panel. Otherwise it
            // toggles the menu panel and the finger guide together.
            if(gomenuPanelLock == true)
            {
				FingerGuideCanvas.instance.OffFingerGuide();
				FrameCanvas.instance.goMenuselectPanelObj.SetActive(false);
                return;
			}
            else if (FrameCanvas.instance.goMenuselectPanelObj.activeInHierarchy)
            {
				FingerGuideCanvas.instance.OffFingerGuide();
				FrameCanvas.instance.goMenuselectPanelObj.SetActive(false);
            }
            else
            {
                FrameCanvas.instance.goMenuselectPanelObj.SetActive(true);
                FingerGuideCanvas.instance.OnFingerGuide();
            }
        }
    }

    /// <summary>
    /// 좌,우 클릭 시 효과음 발생
    /// </summary>
    public void LeftRightBtnOnClick()
    {
        // Works only on an end screen after the isOver gate. On the continue screen each press
        // also lowers the countdown by one.
        if (!((gameoverScorePanelObj.activeInHierarchy || gameoverPanel.activeInHierarchy) && isOver))
            return;
        if (gameoverPanel_2.activeInHierarchy)
        {
            GameOverCount--;
        }
        if (AudioManager.Instance)
            AudioManager.Instance.clickAss[1].Play();
    }

    IEnumerator GameOverCountDownCoroutine()
    {
        // Lowers the countdown once a second while the continue screen shows. From 10 it reaches 0
        // after ten seconds, and the eleventh step to -1 opens the score panel and ends the loop.
        // ContinueGame also ends it by hiding the panel.
        while(gameoverPanel_2.activeInHierarchy && GameOverCount >= 0)
        {
            yield return new WaitForSeconds(1);
            GameOverCount -= 1;
        }
    }

    IEnumerator FeverTimeCoroutine()
    {       
        feverPanelObj.SetActive(true);
        // The flag is set before the first yield, so combo changes are blocked from the moment the
        // fever starts.
        isFiverTime = true;

        EventManager.Instance.EventPost(EVENT_TYPE.Fiver, this, null);

        // The fever lasts as long as the gauge drain.
        yield return StartCoroutine(ComboGagueDown());

        feverPanelObj.SetActive(false);
        // The flag is cleared before the combo reset, so the ComboCount setter accepts the reset
        // and hides the gauge.
        isFiverTime = false;
        ComboCount = 0;
    }

    public GameObject feverEffectObj;
    IEnumerator ComboGagueDown()    //피버타임 실행(게이지 점차 감소)
    {
        AudioManager.Instance.feverAs.Play();
        feverEffectObj.SetActive(true);
        float comboFillAmount = 1f;
        while (comboFillAmount > 0)
        {
            // Each tick removes comboDelayTime divided by FiverTime × buff, so the drain takes
            // about that product in seconds. For example, FiverTime 5 with buff 1 takes 0.004 per
            // 0.02 s tick, about 250 ticks or 5 s.
            comboFillAmount -= (comboDelayTime / (DataManager.instance.GetData(AttributeType.FiverTime) * BuffManager.instance.FiverTime));
            comboFillImage.fillAmount = comboFillAmount;
            yield return new WaitForSeconds(comboDelayTime);
        }

        feverEffectObj.SetActive(false);
    }

    public float AttackTotalDamage
    {
        get
        {
            return attackTotalDamage;
        }
        set
        {
            attackTotalDamage = value;
            // The display truncates the total and pads it to four digits. For example, 42.7 shows
            // as 0042.
            attackDamageText.text = "Damage : " + ((int)(value)).ToString("D4");
        }
    }
    /// <summary>
    /// 좌우로 공격할 방향 지정, 데미지와 체력 변경
    /// </summary>
    /// <param name="isLeft"></param>
    public void FiverAttack(bool isLeft)
    {
        // Handles every Attack block. The punch animation cycles on attackCount, which counts only
        // hits that land.
        playerAnim.Play(Cons.AnimPlayer_Punch[attackCount % 3]);
        // Healing and combo gain happen before the dodge roll, so a dodged attack still heals and
        // still adds to the combo.
        CurrentHp += DataManager.instance.GetData(AttributeType.Heal) * BuffManager.instance.HealAmount;
        TotalComboCount++;
        ComboCount++;
        combeTextEffect();
        // Only normal mode rolls a dodge. A miss deals no damage and drops no coin.
        if (sandBackMode == false && Random.Range(0, 100f) < avoidPercent)
        {
            EnemyStateChange(SpriteType.Avoid);
            MakeMissCanvas(isLeft);
            AudioManager.Instance.avoidAs.Play();
        }
        else
        {
            EnemyStateChange(SpriteType.Hit);
            attackCount++;            
            float result = 1f;
            // Sandback deals a fixed 1. Normal mode deals AttackPower × the buff multiplier, so 10
            // × 1.5 gives 15.
            if (sandBackMode == true)
                result = 1f;
            else
                result = DataManager.instance.GetData(AttributeType.AttackPower) * BuffManager.instance.AttackPower;
            // A critical multiplies the damage by CriticalPower × its buff. For example, 15 × 2
            // gives 30.
            if (sandBackMode == false && Random.Range(0, 100f) < criticalRate)
            {
                result *= DataManager.instance.GetData(AttributeType.CriticalPower) * BuffManager.instance.CriticalPower;                
                MakeHitCanvas(true, isLeft, result);

            }
            else
            {
                MakeHitCanvas(false, isLeft, result);               
            }
            // The total is updated before enemy HP, so a killing blow is included in the stats the
            // enemy HP setter saves.
            AttackTotalDamage += result;
            EnemyCurrentHp -= result;

            if (isFiverTime)
            {
                // The integer range 1..3 gives 1 or 2, so each fever camera shake plays about half
                // the time.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    cameraAni.Play("Camera_UpBeaten");
                }
                else
                {
                    cameraAni.Play("Camera_UpBeaten2");
                }
            }
            

            // punchCount only cycles the punch sounds. It is separate from attackCount.
            AudioManager.Instance.punchAss[punchCount++ % AudioManager.Instance.punchAss.Length].Play();            
            // During fever every landed hit drops a coin. Otherwise a coin drops with CoinRate
            // percent chance.
            if (isFiverTime)
            {
                MakeCoin();
            }
            else if (Random.Range(0f, 100f) < DataManager.instance.GetData(AttributeType.CoinRate))
            {
                MakeCoin();
            }
        }
    }


    /// <summary>
    /// 공격 시 캔버스 출력
    /// </summary>
    public void MakeHitCanvas(bool isCritical, bool isLeft, float attackDamage)
    {
        // Critical and normal hits draw from separate pools.
        GameObject hitCanvas = null;

        if (isCritical)
        {
            hitCanvas = ObjectPoolManager.Instance.criticalHitCanvasPool.PopObject();
        }
        else
        {
            hitCanvas = ObjectPoolManager.Instance.hitCanvasPool.PopObject();
        }
        
        if (isLeft)
        {
            // Each canvas is jittered up to 0.1 units around the hit point on the attacked side.
            hitCanvas.transform.position = leftHitPosObj.transform.position + (Vector3)Random.insideUnitCircle * 0.1f;
        }
        else
        {
            hitCanvas.transform.position = rightHisPosObj.transform.position + (Vector3)Random.insideUnitCircle * 0.1f;
        }

        // The pattern drops trailing zeros. For example, 15 shows as 15 and 7.5 shows as 7.5.
        hitCanvas.GetComponent<HitCanvas>().text.text = attackDamage.ToString("###0.##");
    }

    /// <summary>
    /// 회피 시 캔버스 출력
    /// </summary>
    /// <param name="isLeft"></param>
    public void MakeMissCanvas(bool isLeft)
    {
        // The miss canvas uses the same side choice and jitter as MakeHitCanvas, but has no text.
        GameObject missCanvas = ObjectPoolManager.Instance.missCanvasPool.PopObject();

        if (isLeft)
        {
            missCanvas.transform.position = leftHitPosObj.transform.position + (Vector3)Random.insideUnitCircle * 0.1f;
        }
        else
        {
            missCanvas.transform.position = rightHisPosObj.transform.position + (Vector3)Random.insideUnitCircle * 0.1f;
        }
    }
    IEnumerator BalanceCoroutine()
    {
        // 밸런스 패치
        while (true)
        {
            if (sandBackMode == true)
            {
                yield return new WaitForSeconds(2f);
                autoPower *= 1.1f;
            }
            else
            {
				yield return new WaitForSeconds(5f);
				autoPower *= 1.1f;
				beatenPower *= 1.1f;
			}
        }
        
    }

    /// <summary>
    /// 생성할 코인 인덱스
    /// </summary>
    private int MakeCoinIndex
    {
        get
        {
            // Coins from hits and wins use the current boss index as their type.
            return TempDatas.BossIndex;
        }
    }

    /// <summary>
    /// 현재 보스 인덱스의 동전을 생성하는 메서드
    /// </summary>
    private void MakeCoin()
    {
        AudioManager.Instance.coinAs.Play();
        CoinObj coin = ObjectPoolManager.Instance.coinPool.PopObject().GetComponent<CoinObj>();
        // Each coin appears at a random point within makeCoinRandomRangeRadius of the spawn point.
        coin.transform.position = makeCoinPosTf.position + (Vector3)Random.insideUnitCircle * makeCoinRandomRangeRadius;
        coin.Setting(MakeCoinIndex);
    }

    /// <summary>
    /// 받아온 인덱스의 동전을 생성하는 메서드
    /// </summary>
    /// <param name="index"></param>
    private void MakeCoin(int index)
    {
        AudioManager.Instance.coinAs.Play();
        CoinObj coin = ObjectPoolManager.Instance.coinPool.PopObject().GetComponent<CoinObj>();
        coin.transform.position = makeCoinPosTf.position + (Vector3)Random.insideUnitCircle * makeCoinRandomRangeRadius;
        // The index chooses the coin type directly. MakeCoinCoroutine passes a denomination index
        // here.
        coin.Setting(index);
    }
    IEnumerator GameOverCoroutine()
    {
        // Gates end-screen input for 0.5 s, then starts the countdown.
        isOver = false;
        yield return new WaitForSeconds(0.5f);
        isOver = true;
        StartCoroutine(GameOverCountDownCoroutine());
    }

    /// <summary>
    /// 적 상태 변경
    /// </summary>
    /// <param name="type"></param>
    void EnemyStateChange(SpriteType type)
    {
        // Stopping the old coroutine keeps its Idle restore from cutting the new reaction short.
        if (enemySpriteChangeCoroutine != null)
        {
            StopCoroutine(enemySpriteChangeCoroutine);
        }
        // The current phase index is captured when the coroutine starts.
        enemySpriteChangeCoroutine = StartCoroutine(EnemySpriteChange(currentPaseIndex, type));
    }
    /// <summary>
    /// 적 스프라이트 재생
    /// </summary>
    /// <param name="paseIndex"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    IEnumerator EnemySpriteChange(int paseIndex, SpriteType type)
    {
        // Shows the reaction sprite from the captured phase, waits, then restores that phase's
        // Idle sprite.
        Attacker.instance.sr.sprite = paseList[paseIndex][(int)type];
        if (sandBackMode == true)
            yield return new WaitForSeconds(spriteChangeWaitTime);
        else
        {
			if (type == SpriteType.Avoid || type == SpriteType.Hit)
			{
				yield return new WaitForSeconds(spriteChangeWaitTime * 2);
			}
			else
			{
				yield return new WaitForSeconds(spriteChangeWaitTime);
			}
		}
        
        Attacker.instance.sr.sprite = paseList[paseIndex][(int)SpriteType.Idle];
    }

    IEnumerator MakeCoinCoroutine(int totalCoin)
    {
        while (totalCoin > 0)
        {
            // Each pass walks coinValues from the last entry to the first and spawns at most one
            // coin of each value the remainder can still cover, with 0.05 s between passes. With
            // values 1, 10 and 100 and a total of 235, the passes leave 124, 13, 2, 1 and then 0.
            for(int i = CoinObj.coinValues.Length-1; i >= 0; i--)
            {
                
                if(totalCoin >= CoinObj.coinValues[i])
                {
                    totalCoin -= CoinObj.coinValues[i];
                    MakeCoin(i);
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void turnOnOff_reviveEffect()
    {
        // Flips the revive effect on or off. ContinueGame calls it once per revive.
        if(playerReviveEffect.activeSelf == true)
        {
            playerReviveEffect.SetActive(false);
        }
        else
        {
            playerReviveEffect.SetActive(true);
        }
    }
}
