/*
 * Lets the player step a difficulty level kept in a shared static field, held between 1 and the
 * data manager's maximum. Setting Diff clamps and stores the value, shows each arrow only while a
 * step that way is possible, updates the label and refreshes the boss scene panel. Start sends the
 * stored value through the same setter, and hides the panel when only one level exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiffPanel : MonoBehaviour
{
    public Text diffText;
    public GameObject leftBtnObj;
    public GameObject rightBtnObj;

    public int Diff
    {
        get { return StaticData.SelectedDiff; }
        set 
        {
            // With a maximum of 5, a +1 step from 5 clamps back to 5, so the right arrow stays
            // hidden.
            value = Mathf.Clamp(value, 1, DataManager.MaxDiffLevel);
            
            StaticData.SelectedDiff = value;
            leftBtnObj.SetActive(value > 1);
            rightBtnObj.SetActive(value < DataManager.MaxDiffLevel);
            diffText.text = value.ToString();
            BossSceneManager.instance.UpdatePanel();
        }
    }

    public void ChangeDiff(int num)
    {
        Diff += num;
        if (AudioManager.Instance)
        {
            AudioManager.Instance.clickAss[0].Play();
        }
    }

    private void Start()
    {
        // Assigning the stored value to itself runs the setter, so the arrows and label match it
        // on the first frame.
        Diff = StaticData.SelectedDiff;
        if (DataManager.MaxDiffLevel == 1)
        {
            gameObject.SetActive(false);
        }
    }
}
