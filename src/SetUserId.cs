/*
 * Sets its Text once in Start: the localized user id label followed by the Google Play id.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUserId : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = LocalizeManager.GetText(Localize.Menu_Option_Info_UserId) + GooglePlayManager.GooglePlayId;
    }
}
