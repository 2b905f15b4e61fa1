/*
 * Exposes TerminalTemplateScreen records through the base entity service only; it declares no
 * service interface of its own.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services;

public class TerminalTemplateScreenService(
    AppDbContext dbContext,
    ITerminalTemplateScreenRepository terminalTemplateScreenRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<TerminalTemplateScreen>(dbContext, terminalTemplateScreenRepository, entityEventStore)
{
}
