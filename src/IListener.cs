/*
 * Contract for objects that receive posted events with a type, a sender and an optional parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public interface IListener
{
    void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null);
}
