/*
 * Exposes the base entity service operations for LotType records. The constructor passes the
 * database context, the lot type repository and the entity event store to BaseDBEntityService
 * unchanged.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class LotTypeService : BaseDBEntityService<LotType>, ILotTypeService
    {
        private readonly ILotTypeRepository _lotTypeRepository;

        public LotTypeService(AppDbContext dbContext, ILotTypeRepository lotTypeRepository, IEntityEventStore entityEventStore)
            : base(dbContext, lotTypeRepository, entityEventStore)
        {
            _lotTypeRepository = lotTypeRepository;
        }
    }
}
