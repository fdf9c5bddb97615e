/*
 * A pooled block that eases toward targetPosV every frame and draws as Avoid, Beaten or Attack. On
 * Fiver, GameOver, GameContinue and SceneChange events, an active block turns into an Attack
 * block, fades out, restores its alpha, or returns to the pool. Touching any 2D trigger also
 * returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Block : PoolableObject, IListener
{
    public SpriteRenderer sr;
    public SpriteRenderer blkSr;

    public Vector3 targetPosV;

    /// <summary>
    /// Backing field for Type; ChangeToAttack writes it directly and sets the Attack look itself.
    /// </summary>
    BlockType type = BlockType.Beaten;
    public BlockType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
            // Setting Type also swaps the sprite and colors; sr holds the icon and blkSr the block
            // body.
            switch (type)
            {
                case BlockType.Avoid:
                    sr.sprite = DataManager.instance.avoidSp;
                    sr.color = Color.white;
                    blkSr.color = Color.cyan;
                    break;
                case BlockType.Beaten:
                    sr.sprite = DataManager.instance.beatenSp;
                    sr.color = Color.grey;
                    blkSr.color = Color.black;
                    break;
                case BlockType.Attack:
                    ChangeToAttack();
                    break;
                default:
                    Debug.LogError("Block Type Error");
                    break;
            }

        }
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.Fiver:
                // Every case acts only on active blocks, because a coroutine cannot be started on
                // an inactive object.
                if (gameObject.activeInHierarchy)
                {
                    ChangeToAttack();
                }   
                break;
            case EVENT_TYPE.GameOver:
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(DisappearCoroutine());
                }
                break;
            case EVENT_TYPE.SceneChange:
                if (gameObject.activeInHierarchy)
                {
                    Push();
                }
                break;
            case EVENT_TYPE.GameContinue:
                if (gameObject.activeInHierarchy)
                {
                    AppearBlk();
                }
                break;
            default:
                break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.Fiver, this);
        EventManager.Instance.AddListener(EVENT_TYPE.GameOver, this);
        EventManager.Instance.AddListener(EVENT_TYPE.GameContinue, this);
        EventManager.Instance.AddListener(EVENT_TYPE.SceneChange, this);
    }

    private void OnEnable()
    {
        // Runs on each reuse: it resets the scale and restores full opacity, undoing a GameOver
        // fade before the block shows again.
        transform.localScale = Vector3.one * 0.8f;
        var tc = sr.color;
        var bc = blkSr.color;
        tc.a = bc.a = 1f;
        sr.color = tc;
        blkSr.color = bc;
    }


    void ChangeToAttack()
    {
        type = BlockType.Attack;

        sr.sprite = DataManager.instance.attackSp;
        sr.color = Color.white;
        blkSr.color = Color.yellow;

    }
    public void Pass()
    {
        // Only retargets the block; Update then moves it toward the destroy point.
        targetPosV = GameManager.instance.destroyPosTf.position;
    }

    //  Block's Core Method  ----------------------------------
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Any trigger contact returns the block to the pool.
        Push();
    }

    private void Update()
    {
        // Covers 30% of the remaining distance each frame, so speed depends on frame rate and the
        // block only approaches the target.
        transform.position = Vector3.Lerp(transform.position, targetPosV, 0.3f);

        // Lower blocks draw on top: y = 1.5 gives order -15 and y = -1.5 gives 15. The icon sorts
        // one above its body.
        blkSr.sortingOrder = -(int)(transform.position.y * 10f);
        sr.sortingOrder = blkSr.sortingOrder + 1;
    }

    IEnumerator DisappearCoroutine()
    {
        Color srColor = sr.color;
        Color blkColor = blkSr.color;
        // Lowers alpha by 0.02 per frame, about 50 frames, ending near zero without disabling the
        // block.
        for (float t = 1; t >= 0; t -= 0.02f)
        {
            srColor.a = t;
            blkColor.a = t;
            sr.color = srColor;
            blkSr.color = blkColor;
            yield return null;
        }
    }
    void AppearBlk()
    {
        Color srColor = sr.color;
        Color blkColor = blkSr.color;

        // Restores full opacity and keeps each renderer's current color.
        srColor.a = blkColor.a = 1f;

        sr.color = srColor;
        blkSr.color = blkColor;
    }
}
