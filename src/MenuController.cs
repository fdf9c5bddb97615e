/*
 * Drives a rotating menu of panels. The selected index is kept in StaticData, so it survives scene
 * changes. Each panel eases every frame toward the slot given by its index plus the selected
 * index. SelectMode opens the scene for the panel currently in the first slot. The top ranker
 * texts are filled from a server request, and UpdatePanel refreshes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AvoEx;
using UnityEngine.SceneManagement;


public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public int curIndex
    {
        get
        {
            // Stored in StaticData rather than on this object, so returning to this scene restores
            // the last rotation.
            return StaticData.SelectedMenuIndexKey;
        }
        set
        {
            StaticData.SelectedMenuIndexKey = value;

        }
    }

    public GameObject rankTextObj_Challange;

	public List<RectTransform> objs;
	/// <summary>
	/// Slot positions recorded in Awake from the panels' starting places, before any rotation is
	/// applied.
	/// </summary>
	List<Vector2> anchorPosList = new List<Vector2>();

    public GameObject hellGateLockPanel;

    public GameObject topRankerBackOBj;
    public Text topRankerText;
    public Text topRankerText2;

    Dictionary<string, object> rankerData;

	void Awake()
	{
		instance = this;
		for (int i = 0;i< objs.Count;i++)
        {
            anchorPosList.Add(objs[i].anchoredPosition);
		}
	}

	// Start is called before the first frame update
	void Start()
    {
        if (DataManager.ClearBossLevel > 8)
        {
            hellGateLockPanel.SetActive(false);
        }
        
        UpdatePanel();

        for (int i = 0; i < objs.Count; i++)
        {
            // Start places panels at once; Update only moves them part of the way. With 6 panels
            // and curIndex 2, panel 5 takes slot 1.
            int index = (i + curIndex) % objs.Count;
            objs[i].anchoredPosition = anchorPosList[index];
        }

        StartCoroutine(GetRanker(0));

        if (TempDatas.recommandUpdate)
        {
            TempDatas.recommandUpdate = false;
            WarningCanvas.instance.OnMessage(LocalizeManager.GetText(115));
        }
    }

    void LoadScene(string sceneName)
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
        SceneManager.LoadScene(sceneName);
    }

    int curIndex_reverse
    {
        get
        {
            // Gives the panel sitting in slot 0. With 6 panels and curIndex 2, this is (6 - 2) % 6
            // = 4, since (4 + 2) % 6 = 0.
            return (objs.Count - curIndex) % objs.Count;
        }
    }

    public void SelectMode()
    {
        switch (curIndex_reverse)
        {
			// Only indices 0 to 5 have cases; any other panel index does nothing.
			case 0:
                if (DataManager.ClearBossLevel == 0)
                {
                    LoadScene("Play");
                }
                else
                {
                    LoadScene("SelectBoss");
                }
                break;
            case 1:
                LoadScene("Upgrade");
                break;
            case 2:
                TempDatas.startBossIndex = 0;
                LoadScene("Play_Sandback");
                break;
            case 3:
                LoadScene("Store");
                break;

            case 5:
                LoadScene("Setting");
                break;

            case 4:
                
                if (DataManager.ClearBossLevel > 8)
                {
                    WarningCanvas.instance.OnMessage(LocalizeManager.GetText(111));
                }
                else
                {
                    WarningCanvas.instance.OnMessage(LocalizeManager.GetText(110));
                }


                break;
        }
    }

    public void Update()
    {

        for (int i = 0; i < objs.Count; i++)
        {
            int index = (i + curIndex) % objs.Count;
            // Moves 20% of the remaining distance each frame, so panels slow as they near their
            // slot.
            objs[i].anchoredPosition = Vector2.Lerp(objs[i].anchoredPosition, anchorPosList[index], 0.2f);
        }
    }

    public void Move(bool isLeft)
    {
        // Wraps at both ends, so curIndex stays between 0 and objs.Count - 1.
        if (isLeft)
        {
            curIndex++;
            if (curIndex >= objs.Count )
            {
                curIndex = 0;
            }
        }
        else 
        {
            curIndex--;
            if (curIndex < 0)
            {
                curIndex = objs.Count-1;
            }
        }

        UpdatePanel();
    }

    void UpdatePanel()
    {
        // rankerData is null until GetRanker's reply is parsed, so the texts stay unchanged before
        // then.
        if (rankerData != null)
        {
            topRankerText.text = LocalizeManager.GetText(56) + " " + string.Format(LocalizeManager.GetText(94), rankerData["Challange"], rankerData["ChallangeScore"]);
            topRankerText2.text = LocalizeManager.GetText(57) + " " + string.Format(LocalizeManager.GetText(94), rankerData["Sandback"], rankerData["SandbackScore"]);
        }
    }


    IEnumerator GetRanker(int rankIndex)
    {
        WWWForm form = new WWWForm();
        form.AddField("RANK", rankIndex );

        WWW www = new WWW(NetworkingManager.GetRankerUrl, form);
        yield return www;

        Debug.Log(www.text);

        // Expects the keys Challange, ChallangeScore, Sandback and SandbackScore, which
        // UpdatePanel reads.
        rankerData = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;

        UpdatePanel();
    }

    public void StartRankerCoroutine()
    {
        StartCoroutine(GetRanker(0));
    }
}
