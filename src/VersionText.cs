/*
 * Sets the Text component on this object to "Ver" plus the application version at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = "Ver" + Application.version;
    }
}
