/*
 * Repeats upgrade requests once per frame while a flag stays on, and keeps a progress panel
 * visible meanwhile. The auto button sets the flag and starts a coroutine that calls the upgrade
 * manager and then waits while its stop panel is shown. The cancel button clears the flag and
 * hides the panel. Either warning panel becoming active also ends the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoUpgradingSystem : MonoBehaviour
{
    public GameObject upgradePanelObj;

    public bool isAutoUpgrade;

    public bool IsAutoUpgrade 
    {
        get { return isAutoUpgrade; }
        set { isAutoUpgrade = value; }
    }

    public void OnAutoUpgradeButton()
    {
        IsAutoUpgrade = true;
        if (IsAutoUpgrade)
        {
            StartCoroutine(AutoUpgradeCoroutine());
        }
    }

    public void OnCancelButton()
    {
        IsAutoUpgrade = false;
        upgradePanelObj.SetActive(false);
    }

    IEnumerator AutoUpgradeCoroutine()
    {
        upgradePanelObj.SetActive(true);
        while (IsAutoUpgrade && !WarningCanvas.instance.panelObj.activeInHierarchy && !WarningCanvas.instance.panelObj2.activeInHierarchy)
        {
            UpgradeManager.instance.UpgradeBtn();
            // Skipping one frame means the wait below looks at the stop panel only after the
            // upgrade call has had a frame to show it.
            yield return null;
            yield return new WaitUntil(()=> !UpgradeManager.instance.stopPanel.activeInHierarchy);
        }
        upgradePanelObj.SetActive(false);
    }
}
