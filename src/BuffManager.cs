/*
 * Shows buff icons inside its RectTransform and holds multipliers for attack, heal, fiver time and
 * critical power. Each multiplier is 1 until a matching attribute buff is added, which sets it to
 * 1.3. On Awake it shows at most one coin buff icon: the highest active index from 4 down to 0, or
 * else the Admob buff.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffManager : MonoBehaviour
{
    RectTransform rtf;
    public static BuffManager instance;
    public Sprite[] iconSprite;
    public Sprite[] coinbuffSprites;
    public GameObject buffIconObj;
    public GameObject coinBuffIconObj;
    public AttributeType att1;
    public AttributeType att2;
    /// <summary>
    /// Number of attribute buffs added so far; the first is kept in att1 and each later one
    /// overwrites att2.
    /// </summary>
    public int attCount;

    /// <summary>
    /// Read through the properties below; AddBuffIcon sets the matching one to 1.3.
    /// </summary>
    float attackPower = 1f;
    float healAmount = 1f;
    float fiverTime = 1f;
    float criticalPower = 1f;

    private void Awake()
    {
        instance = this;
        rtf = GetComponent<RectTransform>();
        CoinBuff();
    }
    void CoinBuff()
    {
        bool isAllZero = true;
        // Scans from the highest index so only the strongest active coin buff gets an icon; index
        // i shows "X" 2*(i+1), so index 2 shows X6.
        for(int i = 4; i >= 0; i--)
        {
            if(DataManager.instance.GetCoinBuffTime(i) > 0)
            {
                GameObject tgObj = Instantiate(coinBuffIconObj, rtf);
                tgObj.GetComponentInChildren<CoinBuffIcon>().xText.text = "X" + (2 * (i+1));
                tgObj.GetComponentInChildren<CoinBuffIcon>().index = i;
                tgObj.GetComponentInChildren<CoinBuffIcon>().image.sprite = coinbuffSprites[i];
                isAllZero = false;
                break;
            }
        }
        // Reached only when none of indices 0 to 4 is active; the Admob buff shows X1.5 with the
        // first coin buff sprite.
        if (isAllZero)
        {
            if (DataManager.instance.GetCoinBuffTime((int)CoinBuffType.Admob) > 0)
            {
                GameObject tgObj = Instantiate(coinBuffIconObj, rtf);
                tgObj.GetComponentInChildren<CoinBuffIcon>().xText.text = "X1.5";
                tgObj.GetComponentInChildren<CoinBuffIcon>().index = (int)CoinBuffType.Admob;
                tgObj.GetComponentInChildren<CoinBuffIcon>().image.sprite = coinbuffSprites[0];
            }
        }
    }

    public void AddBuffIcon(int type)
    {
    }


    public void AddBuffIcon(AttributeType type)
    {
        Debug.Log(type.ToString() + " is in");

        if (attCount == 0)
        {
            att1 = type;
        }
        else
        {
            // Only att1 is compared, so a type is rejected when it repeats the first buff.
            if (att1 == type)
            {
                return;
            }
            att2 = type;
        }
        // The count rises before the switch, so a type outside the four cases still counts and
        // gets an icon that keeps its prefab sprite.
        attCount++;

        GameObject tgObj = Instantiate(buffIconObj, rtf);
        // iconSprite order is 0 attack, 1 heal, 2 fiver time, 3 critical power.
        switch (type)
        {
            case AttributeType.AttackPower:
                tgObj.GetComponentInChildren<Image>().sprite = iconSprite[0];
                attackPower = 1.3f;
                break;
            case AttributeType.Heal:
                tgObj.GetComponentInChildren<Image>().sprite = iconSprite[1];
                healAmount = 1.3f;
                break;
            case AttributeType.FiverTime:
                tgObj.GetComponentInChildren<Image>().sprite = iconSprite[2];
                fiverTime = 1.3f;
                break;
            case AttributeType.CriticalPower:
                tgObj.GetComponentInChildren<Image>().sprite = iconSprite[3];
                criticalPower = 1.3f;
                break;
            default:
                break;
        }

    }


    public float AttackPower
    {
        get
        {
            return attackPower;
        }
    }

    public float HealAmount
    {
        get
        {
            return healAmount;
        }
    }

    public float FiverTime
    {
        get
        {
            return fiverTime;
        }
    }

    public float CriticalPower
    {
        get
        {
            return criticalPower;
        }
    }
}
