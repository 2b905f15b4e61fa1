using Shared.Events.Interfaces;
using Shared.Events.Models;

namespace Shared.Events.Services
{
	public class EntityEventStore : IEntityEventStore
	{
		/// <summary>
		/// Guarded by locking on the list itself; every access below takes that lock.
		/// </summary>
		private readonly List<EventHandlerRegistration> _registrations = new();

		public void RegisterHandler<TEvent>(Action<TEvent> handler)
		{
			lock (_registrations)
			{
				// The wrapper is a new delegate on each call, so the caller's delegate is kept in
				// Source for matching. Registering the same handler twice adds two entries.
				_registrations.Add(new EventHandlerRegistration(typeof(TEvent), evt => handler((TEvent)evt)) { Source = handler });
			}
		}

		// Removes what RegisterHandler added for this handler (e.g. when the component that registered it is disposed).
		public void UnregisterHandler<TEvent>(Action<TEvent> handler)
		{
			lock (_registrations)
			{
				// Delegate equality compares target and method, so every registration of this
				// handler is removed, duplicates included.
				_registrations.RemoveAll(r => Equals(r.Source, handler));
			}
		}

		public Task Raise<TEvent>(TEvent evt)
		{
			List<EventHandlerRegistration> handlers;
			// The snapshot is taken under the lock and run outside it, so handlers can register or
			// unregister mid-raise. A null event matches no registration.
			lock (_registrations)
			{
				// A handler registered for a base event type (e.g. EntityChangedEvent<T>) also receives the derived events.
				handlers = _registrations.Where(r => r.EventType.IsInstanceOfType(evt)).ToList();
			}

			foreach (var registration in handlers)
				registration.Handler(evt);

			return Task.CompletedTask;
		}
	}
}
