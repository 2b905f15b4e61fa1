/*
 * Exposes the base entity service operations for StockTrackingType records. The constructor passes
 * its context, repository and event store to BaseDBEntityService and also keeps the repository in
 * a typed field.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class StockTrackingTypeService : BaseDBEntityService<StockTrackingType>, IStockTrackingTypeService
    {
        private readonly IStockTrackingTypeRepository _stockTrackingTypeRepository;

        public StockTrackingTypeService(AppDbContext dbContext, IStockTrackingTypeRepository stockTrackingTypeRepository, IEntityEventStore entityEventStore)
            : base(dbContext, stockTrackingTypeRepository, entityEventStore)
        {
            _stockTrackingTypeRepository = stockTrackingTypeRepository;
        }
    }
}
