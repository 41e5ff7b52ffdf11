/*
 * Events client in which fetches are asynchronous and hand a ResponseStatus plus either the full
 * event list or the one event asked for by id. An increment is sent without a callback.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEventsClient
	{
		void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

		void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

		/// <summary>
		/// Takes a uint, so a negative step count cannot be passed.
		/// </summary>
		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
