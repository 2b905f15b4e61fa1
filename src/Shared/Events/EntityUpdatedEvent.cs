/*
 * Adds nothing to EntityChangedEvent except its own distinct type.
 */
namespace Shared.Events
{
	public class EntityUpdatedEvent<T> : EntityChangedEvent<T>
	{
		public EntityUpdatedEvent(T entity) : base(entity)
		{
		}
	}
}
