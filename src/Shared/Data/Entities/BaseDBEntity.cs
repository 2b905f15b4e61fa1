/*
 * Shared key, timestamps and soft-delete flag; AppDbContext keys, indexes and filters every
 * subclass on these.
 */
namespace Shared.Data.Entities
{
	public abstract class BaseDBEntity
	{
		public Guid? Id { get; set; }

		public DateTime CreatedAt { get; set; }

		public DateTime UpdatedAt { get; set; }

		public bool IsDeleted { get; set; }

		public DateTime? DeletedAt { get; set; }
	}
}
