/*
 * Report file access over the hub, with ids as strings and file content fetched only when
 * includeContent is true. Adds, updates and deletes raise single-entity events on
 * IEntityEventStore after the hub call. GetLastUpdatedAt and SyncManyAsync are built on
 * GetAllAsync and UpdateAsync.
 */
using Reporting.Interfaces;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;

namespace Shared.Client.Services
{
    public class ReportFileService : IReportFileService
    {
        private readonly IApiClient _apiClient;
        private readonly IEntityEventStore _entityEventStore;

        public ReportFileService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<ReportFile?> FindByIdAsync(string id, bool includeContent = false)
        {
            return await _apiClient.Hub.ReportFile_FindByIdAsync(id, includeContent);
        }

        public async Task<List<ReportFile>> GetUpdatedSinceAsync(DateTime dateTime, bool includeContent = false)
        {
            return await _apiClient.Hub.ReportFile_GetUpdatedSinceAsync(dateTime, includeContent);
        }

        public async Task<List<ReportFile>> GetAllAsync(bool includeContent = false)
        {
            return await _apiClient.Hub.ReportFile_GetAllAsync(includeContent);
        }

        public async Task<List<ReportFile>> GetByTypeIdAsync(string typeId, bool includeContent = false)
        {
            return await _apiClient.Hub.ReportFile_GetByTypeIdAsync(typeId, includeContent);
        }

        // The hub has no method for it: the latest modification of the files it lists.
        public async Task<DateTime?> GetLastUpdatedAt()
        {
            // Fetches every file with includeContent left false; only LastModified is read from
            // them.
            var reportFiles = await GetAllAsync();
            // With no files there is no time to report, so this returns null rather than a default
            // value.
            if (reportFiles.Count == 0)
                return null;

            // For example, two files where one was modified an hour after the other give the later
            // file's LastModified.
            return reportFiles.Max(r => r.LastModified);
        }

        public async Task<ReportFile> AddAsync(ReportFile reportFile)
        {
            var resultItem = await _apiClient.Hub.ReportFile_AddAsync(reportFile);
            await _entityEventStore.Raise(new EntityCreatedEvent<ReportFile>(resultItem));
            return resultItem;
        }

        public async Task<ReportFile> UpdateAsync(ReportFile reportFile)
        {
            var resultItem = await _apiClient.Hub.ReportFile_UpdateAsync(reportFile);
            await _entityEventStore.Raise(new EntityUpdatedEvent<ReportFile>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(ReportFile reportFile)
        {
            // The event is raised only on true and carries the caller's reportFile.
            var deleted = await _apiClient.Hub.ReportFile_DeleteAsync(reportFile);
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<ReportFile>(reportFile));
            return deleted;
        }

        // The hub has no sync method: each file's content is written through ReportFile_UpdateAsync, which creates it where missing.
        public async Task<List<ReportFile>> SyncManyAsync(List<ReportFile> entities)
        {
            // Files are written one at a time in list order, each raising an EntityUpdatedEvent.
            // If one throws, the files before it stay written and the rest are skipped.
            foreach (var entity in entities)
                await UpdateAsync(entity);

            // Returns the caller's list, not the results the hub gave back through UpdateAsync.
            return entities;
        }
    }
}
