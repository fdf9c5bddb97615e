/*
 * A ScrollRect that also logs pointer down and up on itself, leaving scrolling unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectTest : ScrollRect, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData data)
    {
        Debug.Log("View Down!");
    }

    public void OnPointerUp(PointerEventData data)
    {
        Debug.Log("View Up!");
    }
}
