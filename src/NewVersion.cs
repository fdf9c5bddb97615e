/*
 * Opens a store page after three seconds, or earlier via BtnDown; Invoke finds that method by
 * name.
 */
using UnityEngine;

public class NewVersion : MonoBehaviour
{
    void Start()
    {
        Invoke("BtnDown", 3);
    }

    public void BtnDown()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.synorio.zzangmaker");
    }
}
