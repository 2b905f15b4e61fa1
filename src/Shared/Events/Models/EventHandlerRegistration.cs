/*
 * Pairs an event type with a handler that accepts the event as object.
 */
namespace Shared.Events.Models
{
	public class EventHandlerRegistration
	{
		public Type EventType { get; }

		public Action<object> Handler { get; }

		/// <summary>
		/// Holds the original typed delegate, which UnregisterHandler matches with Equals to remove
		/// the wrapped handler.
		/// </summary>
		public Delegate Source { get; init; }

		public EventHandlerRegistration(Type eventType, Action<object> handler)
		{
			EventType = eventType;
			Handler = handler;
		}
	}
}
