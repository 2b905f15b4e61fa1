/*
 * Parameterless GetAsync returns one Company or null.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ICompanyService
	{
		Task<Company?> GetAsync();
	}
}
