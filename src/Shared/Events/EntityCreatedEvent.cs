/*
 * Adds nothing to EntityChangedEvent except its own distinct type.
 */
namespace Shared.Events
{
	public class EntityCreatedEvent<T> : EntityChangedEvent<T>
	{
		public EntityCreatedEvent(T entity) : base(entity)
		{
		}
	}
}
