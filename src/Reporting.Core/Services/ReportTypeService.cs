using Shared.Data.Entities;

namespace Reporting.Services;

public class ReportTypeService
{
    private readonly Lazy<List<ReportType>> _all = new Lazy<List<ReportType>>(() => new List<ReportType>()
    {
        new() { Id = "documents", Name = "Documentos" },
        new() { Id = "palletLabels", Name = "Etiquetas de Palete" }
    });

    public Task<List<ReportType>> GetAllAsync()
    {
        return Task.FromResult(_all.Value);
    }
}
