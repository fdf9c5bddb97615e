/*
 * Base class for circular selection menus. Awake finds num icons named iconNameStr plus " (i)" and
 * spaces them evenly on a circle. Update eases each icon toward the slot that curIndex gives it.
 * MoveBtn rotates the selection and calls UpdatePanel, which subclasses override to fill their
 * info panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircularSceneManager : MonoBehaviour
{
    public int num;
    public string iconNameStr;
    public List<RectTransform> objs;
    public List<BaseIcon> icons;
    public List<Vector2> anchoredPosList;
    public RectTransform outlineBoxRtf;

    public float rad = 290f;
    public float startAng = 270f;
    protected int curIndex;

    protected virtual void Awake()
    {
        // With num 8, each slot is 45 degrees apart; with startAng 270 and rad 290, slot 0 sits at
        // (0, -290), straight below the center.
        float angBlock = 360f / num;

        for (int i = 0; i < num; i++)
        {
            GameObject target = GameObject.Find(iconNameStr + " (" + i + ")");
            objs.Add(target.GetComponent<RectTransform>());
            icons.Add(target.GetComponent<BaseIcon>());

            anchoredPosList.Add(Vector3.right * Mathf.Cos(Mathf.Deg2Rad * (angBlock * i + startAng)) * rad + Vector3.up * Mathf.Sin(Mathf.Deg2Rad * (angBlock * i + startAng)) * rad);
            objs[i].anchoredPosition = anchoredPosList[i];
        }
    }

    protected virtual void Start()
    {
        UpdatePanel();
        // The outline stays on slot 0, marking the icon that is selected.
        outlineBoxRtf.anchoredPosition = anchoredPosList[0];
    }

    protected int curIndex_reverse
    {
        get
        {
            // Index of the icon in slot 0: with 8 icons and curIndex 3 it is 5, and curIndex 0
            // gives 0.
            return (objs.Count - curIndex) % objs.Count;
        }
    }

    public void Update()
    {
        for (int i = 0; i < num; i++)
        {
            // Icon i goes to slot (i + curIndex) mod count, so raising curIndex moves every icon
            // one slot forward.
            int index = (i + curIndex) % objs.Count;
            objs[i].anchoredPosition = Vector2.Lerp(objs[i].anchoredPosition, anchoredPosList[index], 0.2f);
        }
    }

    public void MoveBtn(bool isLeft)
    {
        // While a warning is shown, a press only closes it and does not rotate.
        if (CheckWarning)
            return;

        if (isLeft)
        {
            // Left raises curIndex and right lowers it, wrapping within the icon count.
            curIndex++;
            if (curIndex >= icons.Count)
            {
                curIndex = 0;
            }
        }
        else
        {
            curIndex--;
            if (curIndex < 0)
            {
                curIndex = icons.Count - 1;
            }
        }

        UpdatePanel();
    }

    protected virtual void UpdatePanel()
    {

    }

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
