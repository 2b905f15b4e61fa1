/*
 * Read-only shape shared by allocation rows such as DocumentLineAllocation, exposing document,
 * product, lot, and the location and handling-unit ids.
 */
using Shared.Data.Entities;

namespace Data.Entities.Interfaces
{
	public interface IAllocationEntity
	{
		Document? Document { get; }

		Guid? ProductId { get; }

		Product? Product { get; }

		Guid? OriginLocationId { get; }

		Guid? DestinationLocationId { get; }

		Guid? OriginHandlingUnitId { get; }

		Guid? DestinationHandlingUnitId { get; }

		Lot? Lot { get; }
	}
}
