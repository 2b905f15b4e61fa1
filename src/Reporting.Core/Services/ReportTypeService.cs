/*
 * Supplies the fixed pair of report types, built on first request and returned as a completed
 * task.
 */
using Shared.Data.Entities;

namespace Reporting.Services;

public class ReportTypeService
{
    /// <summary>
    /// Every call returns this same list instance, so changes a caller makes to it persist.
    /// </summary>
    private readonly Lazy<List<ReportType>> _all = new Lazy<List<ReportType>>(() => new List<ReportType>()
    {
        new() { Id = ReportType.Documents, Name = "Documentos" },
        new() { Id = ReportType.PalletLabels, Name = "Etiquetas de Palete" }
    });

    public Task<List<ReportType>> GetAllAsync()
    {
        return Task.FromResult(_all.Value);
    }
}
