/*
 * Shakes the camera by firing the Shake trigger on its Animator.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public Animator CameraAnim;

	public void CameraShakeFun()
    {
        CameraAnim.SetTrigger("Shake");

    }
}
