/*
 * Checks that EventManager.EventPost calls OnEvent only on listeners registered for the posted
 * type, and skips a listener whose GameObject was destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventManagerTests : FreshEngineTest
{
    /// <summary>
    /// Records the type of every event it receives, in order.
    /// </summary>
    public class Listener : MonoBehaviour, IListener
    {
        public List<EVENT_TYPE> got = new List<EVENT_TYPE>();

        public void OnEvent(EVENT_TYPE eventType, Component sender, Object param = null)
        {
            got.Add(eventType);
        }
    }

    [Fact]
    public void PostReachesLiveListenersAndSkipsDestroyedOnes()
    {
        EventManager em = Make<EventManager>();
        Listener live = Make<Listener>(), dead = Make<Listener>(), other = Make<Listener>();
        em.AddListener(EVENT_TYPE.CoinChange, live);
        em.AddListener(EVENT_TYPE.CoinChange, dead);
        em.AddListener(EVENT_TYPE.GameOver, other);

        Object.Destroy(dead.gameObject);
        // Object.Destroy takes effect at the end of the frame, so a frame runs before posting.
        EngineHost.Frame();
        em.EventPost(EVENT_TYPE.CoinChange, em);

        Assert.Equal(new[] { EVENT_TYPE.CoinChange }, live.got);
        Assert.Empty(dead.got);
        Assert.Empty(other.got);
    }
}
