/*
 * Copies the typed nickname into DataManager.PlayerName, using "Player" when the field is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class NicknameSetting : MonoBehaviour
{
    public Text nicknameText;

    private void Awake()
    {
        // Cleared on load so the empty check in SetNickname sees only what was typed.
        nicknameText.text = string.Empty;
    }

    public void SetNickname()
    {
        if (!nicknameText.text.Equals(string.Empty))
            DataManager.PlayerName = nicknameText.text;
        else
        {
            DataManager.PlayerName = "Player";
            Debug.Log("Default Nickname");
        }

        Debug.Log(string.Format("Nickname : {0}", DataManager.PlayerName));
        // The click sound plays only if an AudioManager exists.
        if (AudioManager.Instance)
            AudioManager.Instance.clickAss[0].Play();
    }
}
