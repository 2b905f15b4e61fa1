/*
 * Manages Terminal entities, adding lookups by code and by terminal type code and replacing the
 * base add and update with one shared save routine. That routine copies the Id of each attached
 * related entity into its foreign-key property and clears the reference. It then requires a
 * terminal type and adds or updates inside its own transaction. The public methods raise the
 * created or updated event with the saved result only after that transaction has committed.
 */
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class TerminalService : BaseDBEntityService<Terminal>, ITerminalService
    {
        private readonly ITerminalRepository _terminalRepository;
        public TerminalService(AppDbContext dbContext, ITerminalRepository terminalRepository, IEntityEventStore entityEventStore) : base(dbContext, terminalRepository, entityEventStore)
        {
            _terminalRepository = terminalRepository;
        }

        public async Task<Terminal> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _terminalRepository.FindByCodeAsync(code, includes);
        }
        public async Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null)
        {
            return await _terminalRepository.GetByTerminalTypeCodeAsync(terminalTypeCode, includes);
        }
        /// <summary>
        /// Add and Update both call _saveAsync, which picks insert or update from the Id. The event
        /// raised follows the method called, while the database operation follows the Id.
        /// </summary>
        public override async Task<Terminal> AddAsync(Terminal terminal)
        {
            var result = await this._saveAsync(terminal);
            await _entityEventStore.Raise(new EntityCreatedEvent<Terminal>(result));
            return result;

        }
        public override async Task<Terminal> UpdateAsync(Terminal terminal)
        {
            var result = await this._saveAsync(terminal);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Terminal>(result));
            return result;
        }
        private async Task<Terminal> _saveAsync(Terminal terminal)
        {
            if (terminal is null)
                throw new ArgumentNullException(nameof(terminal));
            // A set navigation overrides any foreign key already present: a Location with Id X
            // sets LocationId to X even if LocationId held another value. Clearing the reference
            // changes the caller's object, so only foreign-key values reach the repository.
            if (terminal.Location != default && terminal.Location is not null)
            {
                terminal.LocationId = terminal.Location.Id;
                terminal.Location = default;
            }

            if(terminal.Series != default && terminal.Series is not null)
            {
                terminal.SeriesId = terminal.Series.Id;
                terminal.Series = default;
            }

            if(terminal.TerminalTemplate != default && terminal.TerminalTemplate is not null)
            {
                terminal.TerminalTemplateId = terminal.TerminalTemplate.Id;
                terminal.TerminalTemplate = default;
            }

            if(terminal.TerminalType != default && terminal.TerminalType is not null)
            {
                terminal.TerminalTypeId = terminal.TerminalType.Id;
                terminal.TerminalType = default;
            }
            // Checked after the copies above, so either TerminalType or TerminalTypeId satisfies
            // it; the exception's parameter name is TerminalTypeId.
            if(!terminal.TerminalTypeId.HasValue)
            {
                throw new ArgumentNullException(nameof(terminal.TerminalTypeId));
            }

            
            using var transaction = await _dbContext.Database.BeginTransactionAsync();

            try
            {
                
                if (!terminal.Id.HasValue)
                {
                    terminal = await _terminalRepository.AddAsync(terminal);
                }
                else
                {
                    terminal = await _terminalRepository.UpdateAsync(terminal);
                }
                
                await transaction.CommitAsync();
                return terminal;
            }
            catch
            {
                // Any repository failure rolls back and rethrows, so the calling method raises no
                // event.
                await transaction.RollbackAsync();
                throw;
            }
        }
    }
}
