/*
 * Adds nothing to EntityChangedEvent except its own distinct type.
 */
namespace Shared.Events
{
	public class EntityDeletedEvent<T> : EntityChangedEvent<T>
	{
		public EntityDeletedEvent(T entity) : base(entity)
		{
		}
	}
}
