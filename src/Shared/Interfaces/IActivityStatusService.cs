/*
 * Read-only access to all ActivityStatus rows, optionally with includes and deleted rows.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IActivityStatusService
	{
		Task<List<ActivityStatus>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
