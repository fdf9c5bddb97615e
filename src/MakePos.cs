/*
 * In Awake, places the object at 15% or 85% of the main camera's viewport width, at mid-height and
 * 10 units in front of the camera.
 */
using UnityEngine;



public class MakePos : MonoBehaviour
{
    public bool isLeft;
    void Awake()
    {
        if (isLeft)
        {
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.15f, 0.5f, 10));
        }
        else
		{
            transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.85f, 0.5f, 10));
		}
    }
}
