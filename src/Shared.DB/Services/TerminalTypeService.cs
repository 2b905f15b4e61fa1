/*
 * Exposes TerminalType records with only the base entity service behaviour, passing the repository
 * and event store through unchanged.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class TerminalTypeService(
    AppDbContext dbContext,
    ITerminalTypeRepository terminalTypeRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<TerminalType>(dbContext, terminalTypeRepository, entityEventStore),
        ITerminalTypeService
{
}
