/*
 * Immutable created, updated and deleted counts; T appears in no member and only makes each
 * entity's event a distinct type.
 */
namespace Shared.Events
{
	public class EntitiesChangedEvent<T>
	{
		public int CreatedCount { get; }

		public int UpdatedCount { get; }

		public int DeletedCount { get; }

		/// <summary>
		/// Callers that pass only two counts get a DeletedCount of 0.
		/// </summary>
		public EntitiesChangedEvent(int createdCount, int updatedCount, int deletedCount = 0)
		{
			CreatedCount = createdCount;
			UpdatedCount = updatedCount;
			DeletedCount = deletedCount;
		}
	}
}
