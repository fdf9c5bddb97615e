/*
 * A Button that fires its click when the pointer exits, not on a normal click. Pointer down
 * records the position. On exit, if the button is interactable, no drag is in progress and the
 * squared distance from that position is under sensitive (1000, about 31.6 pixels), it runs the
 * base click and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class TestBtn : Button
{
    private Vector2 pointV;
    private float sensitive = 1000f;

    /// <summary>
    /// Left empty so that normal clicks don't invoke onClick; OnPointerExit raises the click
    /// instead.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        pointV = eventData.position;
    }

    /// <summary>
    /// Left empty, so pointer up skips the base button's release handling.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("Down : " + pointV + ", Up : " + eventData.position + ", sqrt : " + (pointV - eventData.position).sqrMagnitude);

        if (interactable)
        {
            base.OnPointerExit(eventData);

            if (!eventData.dragging)
            {
                // The comparison uses squared distance, so sensitive 1000 allows up to about 31.6
                // pixels of movement.
                if ((pointV - eventData.position).sqrMagnitude < sensitive)
                {
                    base.OnPointerClick(eventData);
                    Debug.Log("Ok");
                    AudioManager.Instance.rasingAs.Play();
                }
            }
        }
    }
}
