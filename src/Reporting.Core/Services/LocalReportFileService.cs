using Reporting.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Reporting.Services;

/// <summary>
/// Files live under PermanentDataDirectory/Reports/&lt;typeId&gt;/&lt;name&gt;.frx. A report's Id
/// is its path relative to Reports: type "Invoices" and name "Monthly" give "Invoices\Monthly.frx"
/// on Windows.
/// </summary>
public class LocalReportFileService : IReportFileService
{
    private readonly string _reportDirectory;
    private readonly IAppHelperService _appHelperService;
    private readonly ReportTypeService _reportTypeService;
    private readonly string _reportExtension; // Added to be used for file search

    public LocalReportFileService(IAppHelperService appHelperService, ReportTypeService reportTypeService)
    {
        _appHelperService = appHelperService;
        _reportTypeService = reportTypeService;
        
        // Assuming "Reports" is the root folder for reports
        _reportDirectory = Path.Combine(appHelperService.PermanentDataDirectory, "Reports");
        _reportExtension = "frx"; // Default extension
    }

    private ReportFile CreateReportFromPath(string filePath, ReportType type)
    {
        return CreateReportFromPath(filePath, type.Id);
    }

    private ReportFile CreateReportFromPath(string filePath, string typeId)
    {
        // GetRelativePath uses the OS separator, so an Id made on one platform does not equal one
        // made on another.
        string relativePath = Path.GetRelativePath(_reportDirectory, filePath);
        
        return new ReportFile
        {
            Id = GenerateReportId(relativePath),
            Name = Path.GetFileName(filePath),
            ReportTypeId = typeId,
            RelativePath = relativePath,
            LastModified = File.GetLastWriteTimeUtc(filePath),
            Size = new FileInfo(filePath).Length
        };
    }

    private string GenerateReportId(string relativePath)
    {
        return relativePath;
    }

    /// <summary>
    /// The combined path is checked rather than the input, because Path.Combine returns a rooted
    /// input unchanged and ".." segments are resolved. "a/../../x.frx" becomes "..\x.frx" and
    /// throws; a path on another drive comes back rooted and throws.
    /// </summary>
    private string GetReportPath(string relativePath)
    {
        string fullPath = Path.Combine(_reportDirectory, relativePath);
        string relative = Path.GetRelativePath(_reportDirectory, fullPath);

        if (Path.IsPathRooted(relative) || relative == ".." ||
            relative.StartsWith(".." + Path.DirectorySeparatorChar) ||
            relative.StartsWith(".." + Path.AltDirectorySeparatorChar))
        {
            throw new UnauthorizedAccessException($"Path '{relativePath}' is outside the reports directory.");
        }

        return fullPath;
    }


    /// <summary>
    /// Retrieves a report file by its ID.
    /// Assumes ID is the relative path and searches across all reports.
    /// </summary>
    public async Task<ReportFile?> FindByIdAsync(string id, bool includeContent = false)
    {
        // Every lookup rescans all type folders, and only files under a listed type can be found.
        var all = await GetAllAsync(false);
        var report = all.FirstOrDefault(r => r.Id == id);
        
        if (report == null)
            return null;

        if (includeContent)
        {
            await IncludeContent(report);
        }
        
        return report;
    }

    /// <summary>
    /// Includes the file content for a single report.
    /// </summary>
    private async Task IncludeContent(ReportFile reportFile)
    {
        string fullPath = GetReportPath(reportFile.RelativePath);

        // A missing file leaves Content null instead of throwing.
        if (File.Exists(fullPath))
        {
            try
            {
                reportFile.Content = await File.ReadAllBytesAsync(fullPath);
            }
            catch (Exception ex)
            {
                // Log or handle the error (e.g., file locked, permissions)
                Console.WriteLine($"Error reading file '{fullPath}': {ex.Message}");
                throw;
            }
        }
    }

    /// <summary>
    /// Retrieves all report files modified since a given date.
    /// </summary>
    public async Task<List<ReportFile>> GetUpdatedSinceAsync(DateTime dateTime, bool includeContent = false)
    {
        var all = await GetAllAsync(includeContent);
        // The comparison is strict, so a file written exactly at dateTime is left out.
        // LastModified is UTC, and dateTime's Kind is not checked.
        var filtered = all.Where(report => report.LastModified > dateTime).ToList();

        if (includeContent)
        {
            foreach (var report in filtered)
            {
                await IncludeContent(report);
            }
        }
        
        return filtered;
    }

    /// <summary>
    /// Retrieves all report files from all types.
    /// </summary>
    public async Task<List<ReportFile>> GetAllAsync(bool includeContent = false)
    {
        var result = new List<ReportFile>();
        var types = await _reportTypeService.GetAllAsync();

        foreach (var type in types)
        {
            var reports = await GetByTypeIdAsync(type.Id, includeContent);
            result.AddRange(reports);
        }
        
        return result;
    }

    /// <summary>
    /// Retrieves all report files for a specific type.
    /// </summary>
    public async Task<List<ReportFile>> GetByTypeIdAsync(string typeId, bool includeContent = false)
    {
        // A type id that escapes Reports throws here, which makes the whole GetAllAsync fail.
        string typeDir = GetReportPath(typeId);
        if (!Directory.Exists(typeDir))
            return new List<ReportFile>();

        var result = new List<ReportFile>();

        try
        {
            // Only files directly in the type folder are listed. With a three-letter extension the
            // pattern also matches longer ones such as ".frxx".
            var files = Directory.GetFiles(typeDir, $"*.{_reportExtension}");

            var reports = files.Select(file => CreateReportFromPath(file, typeId)).ToList();
            result.AddRange(reports);
        }
        catch (Exception)
        {
            throw;
        }
        
        if (includeContent)
        {
            foreach (var report in result)
            {
                await IncludeContent(report);
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the last modification date across all reports.
    /// </summary>
    public async Task<DateTime?> GetLastUpdatedAt()
    {
        var all = await GetAllAsync(includeContent: false);
        // Returns null rather than a minimum date when there are no reports.
        if (all.Count == 0)
            return null;

        return all.Max(report => report.LastModified);
    }

    /// <summary>
    /// Adds a new report file, creating it if it doesn't exist.
    /// </summary>
    public async Task<ReportFile> AddAsync(ReportFile reportFile)
    {
        // Name comes without extension and ".frx" is appended. The result is found only if
        // ReportTypeId is one of the listed types.
        string reportPath = GetReportPath(Path.Combine(reportFile.ReportTypeId, $"{reportFile.Name}.{_reportExtension}"));

        CreateEmptyFile(reportPath);

        // Use the async Find method that doesn't include content initially
        return await FindByIdAsync(GenerateReportId(Path.GetRelativePath(_reportDirectory, reportPath)), includeContent: false);
    }
    
    /// <summary>
    /// OpenOrCreate leaves an existing file untouched, so adding a name that already exists keeps
    /// its content.
    /// </summary>
    private static void CreateEmptyFile(string filePath)
    {
        try
        {
            // Ensure directory exists
            var directory = Path.GetDirectoryName(filePath);
            // Null only for a root path; then no file is created and no error is raised.
            if (directory == null)
            {
                return;
            }
            
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            
            // The 'using' statement ensures the file handle is closed and disposed
            using var _ = new FileStream(filePath, FileMode.OpenOrCreate);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error creating file: {ex.Message}");
            throw;
        }
    }

    /// <summary>
    /// Updates an existing report file's content.
    /// </summary>
    public async Task<ReportFile> UpdateAsync(ReportFile reportFile)
    {
        if (reportFile.Content == null)
            throw new ArgumentNullException(nameof(reportFile.Content), "Report content cannot be null.");

        string fullPath = GetReportPath(reportFile.RelativePath);
        
        string? directory = Path.GetDirectoryName(fullPath);
        if (directory == null)
        {
            throw new Exception("Diretorio inválido");
        }
        
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        
        if (reportFile.Content != null)
        {
            // Replaces the whole file, and its write time becomes now.
            await File.WriteAllBytesAsync(fullPath, reportFile.Content);
        }
        else
        {
            throw new ArgumentNullException(nameof(reportFile.Content), "Report content cannot be null.");
        }

        // Use the async Find method that doesn't include content initially
        return await FindByIdAsync(reportFile.Id, includeContent: false);
    }

    /// <summary>
    /// Deletes a report file.
    /// </summary>
    public async Task<bool> DeleteAsync(ReportFile reportFile)
    {
        string fullPath = GetReportPath(reportFile.RelativePath);

        // A missing file counts as deleted, so repeating a delete still returns true; false comes
        // only from File.Delete throwing.
        if (!File.Exists(fullPath))
            return await Task.FromResult(true); // already deleted

        try
        {
            File.Delete(fullPath);
            return await Task.FromResult(true);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.ToString());
            return await Task.FromResult(false);
        }
    }
    
    /// <summary>
    /// Like UpdateAsync, but it keeps the caller's LastModified as the write time, so
    /// GetUpdatedSinceAsync sees the source's times.
    /// </summary>
    public async Task<ReportFile> SyncAsync(ReportFile reportFile)
    {
        if (reportFile.Content == null)
            throw new ArgumentNullException(nameof(reportFile.Content), "Report content cannot be null.");

        string fullPath = GetReportPath(reportFile.RelativePath);
        
        string? directory = Path.GetDirectoryName(fullPath);
        if (directory == null)
        {
            throw new Exception("Diretorio inválido");
        }
        
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        
        if (reportFile.Content != null)
        {
            await File.WriteAllBytesAsync(fullPath, reportFile.Content);
        }
        else
        {
            throw new ArgumentNullException(nameof(reportFile.Content), "Report content cannot be null.");
        }
        
        // Update the LastWriteTime using the new 'LastModified' value
        File.SetLastWriteTimeUtc(fullPath, reportFile.LastModified);
        
        // Conditionally update the CreationTime to ensure correct order if the file is new or was just changed earlier.
        // We check against the *new* LastModified time to see if the current CreationTime is later
        // than the LastModified time that was just assigned.
        if (File.GetCreationTimeUtc(fullPath) > reportFile.LastModified)
        {
            // This happens if the file was just newly written (so CreationTime is "now"), 
            // but the LastModified is set to an earlier time.
            // We sync CreationTime to the new LastModified time to enforce consistency.
            File.SetCreationTimeUtc(fullPath, reportFile.LastModified); 
        }
        
        // Use the async Find method that doesn't include content initially
        return await FindByIdAsync(reportFile.Id, includeContent: false);
    }

    /// <summary>
    /// Syncs one at a time: a failure stops the rest, leaving earlier files written. Returns the
    /// input list, not the files read back.
    /// </summary>
    public async Task<List<ReportFile>> SyncManyAsync(List<ReportFile> entities)
    {
        foreach (var entity in entities)
        {
            await SyncAsync(entity);
        }

        return entities;
    }
}
