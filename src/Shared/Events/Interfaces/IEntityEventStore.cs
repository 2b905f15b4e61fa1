/*
 * Contract for subscribing, unsubscribing and raising handlers keyed by event type.
 */
namespace Shared.Events.Interfaces
{
	public interface IEntityEventStore
	{
		void RegisterHandler<TEvent>(Action<TEvent> handler);

		void UnregisterHandler<TEvent>(Action<TEvent> handler);

		Task Raise<TEvent>(TEvent evt);
	}
}
