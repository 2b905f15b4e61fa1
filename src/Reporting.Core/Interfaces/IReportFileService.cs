/*
 * Contract for storing and querying report files by id, type or modification time; includeContent
 * asks for the file bytes along with the metadata.
 */
using Shared.Data.Entities;

namespace Reporting.Interfaces;

public interface IReportFileService
{
    Task<ReportFile?> FindByIdAsync(string id, bool includeContent = false);
    Task<List<ReportFile>> GetUpdatedSinceAsync(DateTime dateTime, bool includeContent = false);
    Task<List<ReportFile>> GetAllAsync(bool includeContent = false);
    Task<List<ReportFile>> GetByTypeIdAsync(string typeId, bool includeContent = false);
    Task<DateTime?> GetLastUpdatedAt();
    Task<ReportFile> AddAsync(ReportFile reportFile);
    Task<ReportFile> UpdateAsync(ReportFile reportFile);

    /// <summary>
    /// Deletes a report file.
    /// </summary>
    Task<bool> DeleteAsync(ReportFile reportFile);
    
    /// <summary>
    /// The local file implementation writes each entity's content, sets its file times from
    /// LastModified, and returns the list it was given.
    /// </summary>
    Task<List<ReportFile>> SyncManyAsync(List<ReportFile> entities);
}
