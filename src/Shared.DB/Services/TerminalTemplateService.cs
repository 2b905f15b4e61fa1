/*
 * Manages TerminalTemplate entities together with their TerminalTemplateScreen children. Add and
 * update both go through one routine that detaches the screen list, saves the template, then
 * reconciles the stored screens for that template against the detached list. All of this runs
 * inside one transaction, and the created or updated event is raised only after commit.
 * Reconciliation deletes stored screens missing from the list, inserts screens without an Id and
 * updates those with one.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class TerminalTemplateService : BaseDBEntityService<TerminalTemplate>, ITerminalTemplateService
    {
        private readonly ITerminalTemplateRepository _terminalTemplateRepository;
        private readonly ITerminalTemplateScreenRepository _terminalTemplateScreenRepository;
        public TerminalTemplateService(AppDbContext dbContext, ITerminalTemplateRepository terminalTemplateRepository, ITerminalTemplateScreenRepository terminalTemplateScreenRepository, IEntityEventStore entityEventStore) : base(dbContext, terminalTemplateRepository, entityEventStore)
        {
            _terminalTemplateRepository = terminalTemplateRepository;
            _terminalTemplateScreenRepository = terminalTemplateScreenRepository;
        }
        public override async Task<TerminalTemplate> AddAsync(TerminalTemplate terminalTemplate)
        {
            var result = await this._saveAsync(terminalTemplate);
            await _entityEventStore.Raise(new EntityCreatedEvent<TerminalTemplate>(result));
            return result;
        }
        public override async Task<TerminalTemplate> UpdateAsync(TerminalTemplate terminalTemplate)
        {
            var result = await this._saveAsync(terminalTemplate);
            await _entityEventStore.Raise(new EntityUpdatedEvent<TerminalTemplate>(result));
            return result;
        }
        private async Task<TerminalTemplate> _saveAsync(TerminalTemplate terminalTemplate)
        {
            using var transaction = await _dbContext.Database.BeginTransactionAsync();
            try
            {
                // A null list is treated as empty, which makes the sync below delete every stored
                // screen of this template. The collection is cleared before the template save, so
                // the repository receives the template without children.
                var terminalTemplateScreens = terminalTemplate.TerminalTemplateScreens ?? new List<TerminalTemplateScreen>();
                terminalTemplate.TerminalTemplateScreens = default;
                if (!terminalTemplate.Id.HasValue)
                {
                    terminalTemplate = await _terminalTemplateRepository.AddAsync(terminalTemplate);
                }
                else
                {
                    terminalTemplate = await _terminalTemplateRepository.UpdateAsync(terminalTemplate);
                }
                // Runs after the save so it uses the Id on the entity the repository returned,
                // which a new template needs for its screens' foreign key.
                await SyncTerminalTemplateScreens(terminalTemplate, terminalTemplateScreens);
                await transaction.CommitAsync();
                return terminalTemplate;
            }
            catch
            {
                await transaction.RollbackAsync();
                throw;
            }
        }
        private async Task SyncTerminalTemplateScreens(TerminalTemplate terminalTemplate, List<TerminalTemplateScreen> terminalTemplateScreens)
        {
            // Every screen is loaded, then filtered in memory by this template's Id.
            var existingTerminalTemplateScreens = (await _terminalTemplateScreenRepository.GetAllAsync()).Where(tts => tts.TerminalTemplateId == terminalTemplate.Id).ToList();
            var terminalTemplateScreensToAdd = terminalTemplateScreens.Where(ps => !ps.Id.HasValue).ToList();
            var terminalTemplateScreensToUpdate = terminalTemplateScreens.Where(ps => ps.Id.HasValue).ToList();
            // Example: stored A, B and C; incoming A with its Id and D without one. A goes to
            // update, D goes to add, and B and C are deleted because their Ids are not among the
            // incoming Ids. An incoming screen whose Id belongs to another template is not in the
            // stored set, so the update loop reassigns it to this template.
            var existingTerminalTemplateScreensToDelete = existingTerminalTemplateScreens.ExceptBy(terminalTemplateScreensToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

            // Delete screens that exist but are not included in the update list
            foreach (var existingTerminalTemplateScreen in existingTerminalTemplateScreensToDelete)
            {
                await _terminalTemplateScreenRepository.DeleteAsync(existingTerminalTemplateScreen);
            }

            foreach (var terminalTemplateScreen in terminalTemplateScreensToAdd)
            {
                terminalTemplateScreen.TerminalTemplateId = terminalTemplate.Id;
                await SaveTerminalTemplateScreenAsync(terminalTemplateScreen);
            }
            foreach (var terminalTemplateScreen in terminalTemplateScreensToUpdate)
            {
                terminalTemplateScreen.TerminalTemplateId = terminalTemplate.Id;
                await SaveTerminalTemplateScreenAsync(terminalTemplateScreen);
            }
        }
        /// <summary>
        /// An explicit TerminalScreenId wins over the attached TerminalScreen, whose Id is copied
        /// only when the key is empty. The reference is then always cleared, so only the key is
        /// saved. The sync loops do not use the returned entity.
        /// </summary>
        private async Task<TerminalTemplateScreen> SaveTerminalTemplateScreenAsync(TerminalTemplateScreen terminalTemplateScreen)
        {

            if(terminalTemplateScreen.TerminalScreen is not null)
            {
                if(!terminalTemplateScreen.TerminalScreenId.HasValue)
                    terminalTemplateScreen.TerminalScreenId = terminalTemplateScreen.TerminalScreen.Id;
            }
            terminalTemplateScreen.TerminalScreen = default;
            if (!terminalTemplateScreen.Id.HasValue)
            {
                terminalTemplateScreen = await _terminalTemplateScreenRepository.AddAsync(terminalTemplateScreen);
            }
            else
            {
                terminalTemplateScreen = await _terminalTemplateScreenRepository.UpdateAsync(terminalTemplateScreen);
            }
            return terminalTemplateScreen;
        }
    }
}
