/*
 * Warms up, prints and designs report files. Each call is fed named data sets, and Design also
 * takes an async callback on a ReportFile.
 */
using Shared.Data.Entities;

namespace Reporting.Interfaces;

public interface IReportManager
{
    void Warmup();
    Task Print(ReportFile reportFile, string printer, int numCopies, Dictionary<string, System.Collections.IEnumerable> data);
    Task<bool> Design(ReportFile reportFile, Dictionary<string, System.Collections.IEnumerable> data, Func<ReportFile, Task> callback);
}
