/*
 * Fills a row of difficulty images for an icon after a short delay, revealing one image every 0.4
 * seconds of real time. Boss icons take their level from levelIndex, and other icons from
 * DataManager.ClearBossLevel. In both cases the level is halved, so each image stands for two
 * levels.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class difficultyIcons : MonoBehaviour
{
    public Image[] difficultyImg = null;
    public BaseIcon thisIcon = null;

    void Start()
    {
        StartCoroutine(setDifficultyImg());
    }

    IEnumerator setDifficultyImg()
    {
        float dif = DataManager.ClearBossLevel / 2f;
        Debug.Log("Img..Loading.... " + dif.ToString());
        // Realtime waits ignore Time.timeScale, so the animation still runs while the game is
        // paused.
        yield return new WaitForSecondsRealtime(0.4f);

        if (thisIcon.isBossIcon)
        {
            #region bossIcon
            dif = ((thisIcon as BossIcon).levelIndex + 1) / 2f;

            // For levelIndex 4, dif is 2.5, so three images get fills of 2.5, 1.5 and 0.5. Image
            // clamps fillAmount to 0–1, which leaves two full images and one half image.
            for (int i = 0; i < Mathf.CeilToInt(dif); i++)
            {
                difficultyImg[i].color = (thisIcon as BossIcon).bossDifficultyColor;
                difficultyImg[i].fillAmount = dif - i;
                yield return new WaitForSecondsRealtime(.4f);
            }
            #endregion
        }
        else if (!thisIcon.isBossIcon)
        {
            #region playerIcon
            Debug.Log("Player Icon Loading~~ " + dif.ToString());

            for (int i = 0; i < Mathf.CeilToInt(dif); i++)
            {
                difficultyImg[i].color = (thisIcon as PlayerIcon).PlayerDifficultyColor;
                difficultyImg[i].fillAmount = dif - i;
                yield return new WaitForSecondsRealtime(.4f);
            }
            #endregion
        }
    }
}
