/*
 * Turns on the manager objects one per frame with a percentage display. It then races a server
 * version check against a three-second timer. Whichever finishes first loads the next scene and
 * stops the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Logo : MonoBehaviour
{
    Coroutine versionC;
    Coroutine timeC;

    public GameObject[] managerObjs;

    public Text loadingText;
    bool loadComplete = false;

    public void StartHome()
    {
        StartCoroutine(LoadingCoroutine());
    }

    IEnumerator LoadingCoroutine()
    {

        for (int i = 0; i < managerObjs.Length; i++)
        {
            managerObjs[i].SetActive(true);
            yield return null;
            // The percentage uses integer division: with 3 objects it shows 33, 66 and 99, and the
            // line after the loop sets 100%.
            loadingText.text = (100 / managerObjs.Length * (i+1)).ToString() + "%";
        }

        loadingText.text = "100%";


        versionC = StartCoroutine(GetVersion());
        timeC = StartCoroutine(TimeDelay());

        LoadComplete();

    }

    public void LoadComplete()
    {
        loadComplete = true;
    }

    public bool LoadComplete_b()
    {
        return loadComplete;
    }

    IEnumerator GetVersion()
    {
        WWWForm form = new WWWForm();
        form.AddField("Version", Application.version);

        Debug.Log(Application.version);

        WWW www = new WWW(NetworkingManager.GetVersinoCodeUrl, form);
        yield return www;

        // LoadComplete has already run once LoadingCoroutine starts these coroutines, so this wait
        // passes at once.
        yield return new WaitUntil(LoadComplete_b);

        Debug.Log(www.text);

        int type = int.Parse(www.text);

        // The reply selects the scene: 1 loads Home with the update-recommendation flag set, 2
        // loads Check, and any other number loads Home.
        switch (type)
        {
            case 0:
                SceneManager.LoadScene("Home");
                break;
            case 1:
                TempDatas.recommandUpdate = true;
                SceneManager.LoadScene("Home");
                break;
            case 2:
                SceneManager.LoadScene("Check");
                break;

            default:
                SceneManager.LoadScene("Home");
                break;
        }

        StopCoroutine(timeC);

    }

    /// <summary>
    /// If the version reply has not arrived within 3 seconds, Home loads anyway.
    /// </summary>
    IEnumerator TimeDelay()
    {
        yield return new WaitForSeconds(3);
        StopCoroutine(versionC);
        SceneManager.LoadScene("Home");
    }
}
