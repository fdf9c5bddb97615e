/*
 * Shows a success or failure object for one real-time second after an UpgradeResult event,
 * choosing by UpgradeManager.instance.reinSuccess.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CResultText : MonoBehaviour, IListener
{
    public GameObject successObj;
    public GameObject failObj;
    public GameObject resultTextObj;

    // Start is called before the first frame update
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.UpgradeResult, this);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
    {
        switch (eventType)
        {
            case EVENT_TYPE.UpgradeResult:
                if (UpgradeManager.instance.reinSuccess)
                {
                    resultTextObj = successObj;
                }
                else
                {
                    resultTextObj = failObj;
                }
                break;
            default:
                break;
        }
        if (resultTextObj != null)
        {
            StartCoroutine(AnimCoroutine());
        }
    }

    IEnumerator AnimCoroutine()
    {
        // Kept in a local so a later event that changes resultTextObj cannot change which object
        // this coroutine hides.
        GameObject shownObj = resultTextObj;
        shownObj.SetActive(true);
        // A real-time wait, so the object still hides while timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);
        shownObj.SetActive(false);
    }

}
