/*
 * Holds the current enemy's data, Animator and SpriteRenderer and exposes itself through the
 * static instance. One of the two setup methods must run first, because each one assigns instance
 * and the component references.
 */
using UnityEngine;

public class Attacker : MonoBehaviour
{
    public int index;                           // 몬스터 인덱스
    public BossData data;                       // 몬스터 데이터
    public Animator anim;                       // 몬스터 에니메이터
    public SpriteRenderer sr;
    public static Attacker instance;

    public Sprite[] pase1;
    public Sprite[] pase2;
    public Sprite[] pase3;
    public Sprite faceIconSprite;

    public void Setting()
    {
        // The last setup call wins, and Attacker_OpenningOff reads instance.anim, so this must run
        // before that state exits.
        instance = this;
        data = DataManager.instance.BossDataList[TempDatas.BossIndex];
        sr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }
    
    public void Setting_Sandback()
    {
        instance = this;
        // knockDownCount must lie inside SandbackDataList.
        data = DataManager.instance.SandbackDataList[TempDatas.knockDownCount];
        sr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }
}
