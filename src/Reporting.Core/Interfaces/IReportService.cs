/*
 * Offers only a Warmup step for the reporting service.
 */
namespace Reporting.Interfaces;

public interface IReportService
{
    public void Warmup();
}
