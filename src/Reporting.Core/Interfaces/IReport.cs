/*
 * Report contract: register named data sets, load a report file, prepare and print, with printer
 * and dialog settings.
 */
using System.Collections;

namespace Reporting.Interfaces;

public interface IReport
{
    public void RegisterData(IEnumerable data, string name);
    public void Load(string fileName);
    public bool Prepare();
    public void PrintPrepared();
    public void Print();
    public string Printer { get; set; }
    public bool ShowDialog { get; set; }
}
