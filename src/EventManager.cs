/*
 * Routes game events from senders to registered IListener objects through one persistent
 * EventManager.Instance. Listeners register per EVENT_TYPE with AddListener, EventPost calls each
 * in registration order, and Initialize prunes listeners whose Unity objects were destroyed.
 * Warning 618, for obsolete APIs, is suppressed for the file.
 */
#pragma warning disable 618

using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private static EventManager instance = null;
    public static EventManager Instance { get { return instance; } }

    private Dictionary<EVENT_TYPE, List<IListener>> Listeners = new Dictionary<EVENT_TYPE, List<IListener>>();

    void Awake() {
        // instance == false uses Unity's implicit bool conversion, so a destroyed earlier instance
        // also counts as empty.
        if (instance == false) {
            instance = this;
        } else {
            DestroyImmediate(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    public void AddListener(EVENT_TYPE eventType, IListener listener) {
        List<IListener> listenList = null;
        // Adding the same listener twice registers it twice, so it is called twice per post.
        if (Listeners.TryGetValue(eventType, out listenList)) {
            listenList.Add(listener);
            return;
        }

        listenList = new List<IListener>();
        listenList.Add(listener);
        Listeners.Add(eventType, listenList);
    }

    public void EventPost(EVENT_TYPE eventType, Component sender, Object param = null) {
        List<IListener> listenList = null;
        if (!Listeners.TryGetValue(eventType, out listenList)) {
            return;
        }

        foreach (IListener listener in listenList) {
            // Equals(null) is true for a destroyed Unity object, so such listeners are skipped but
            // stay in the list.
            if (listener.Equals(null) == false) {
                listener.OnEvent(eventType, sender, param);
            }
        }
    }

    public void RemoveEvent(EVENT_TYPE eventType) {
        Listeners.Remove(eventType);
    }

    /// <summary>
    /// Builds a fresh map with destroyed listeners removed and empty event types dropped; iterating
    /// backwards keeps indices valid while removing.
    /// </summary>
    public void Initialize() {
        Dictionary<EVENT_TYPE, List<IListener>> cleanListeners = new Dictionary<EVENT_TYPE, List<IListener>>();

        foreach (KeyValuePair<EVENT_TYPE, List<IListener>> item in Listeners) {
            for(int i = item.Value.Count - 1 ; i >= 0 ; i--) {
                if(item.Value[i].Equals(null)) {
                    item.Value.RemoveAt(i);
                }
            }

            if(item.Value.Count > 0) {
                cleanListeners.Add(item.Key, item.Value);
            }
        }

        Listeners = cleanListeners;
    }

    public void LoadScene(string sceneName) {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }
}
