/*
 * Triggers the GameManager camera shake and plays the rank sound together.
 */
using UnityEngine;
public class GameRankShake : MonoBehaviour
{
    public void CameraShake()
    {
        GameManager.instance.CameraShakeAni();
        AudioManager.Instance.rankAs.Play();
    }
}
