/*
 * Lists printer names and supplies report instances for printing.
 */
namespace Reporting.Interfaces;

public interface IPrintingService
{
    public List<string> GetPrinters();
    public IReport GetReport();
}
