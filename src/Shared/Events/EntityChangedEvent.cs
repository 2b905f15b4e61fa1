/*
 * Abstract base that stores the entity for the created, updated and deleted events.
 */
namespace Shared.Events
{
	public abstract class EntityChangedEvent<T>
	{
		public T Entity { get; }

		protected EntityChangedEvent(T entity)
		{
			Entity = entity;
		}
	}
}
