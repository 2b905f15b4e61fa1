/*
 * Holds one page of items with the counts needed to page through the rest.
 */
namespace Shared.Common
{
	public class PaginatedResult<T> where T : class
	{
		public int TotalItems { get; init; }
		public int PageSize { get; init; }
		public int TotalPages { get; init; }
		public int CurrentPage { get; init; }
		public required List<T> Items { get; init; }
	}
}
