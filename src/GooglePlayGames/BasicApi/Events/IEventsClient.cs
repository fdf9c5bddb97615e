/*
 * Event visibility values and an events client that fetches events through callbacks and
 * increments them.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }

    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
        /// <summary>
        /// The step count is unsigned, so it cannot be negative.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
