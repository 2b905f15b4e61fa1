// Stand-in for the report engine/printer of the desktop program, which is not in this repository.
using System.Collections;
using System.Text;
using Reporting.Interfaces;
using Shared.Data.Entities;

namespace Reporting.Services
{
    // Renders what it is asked to print into a text file in a folder per printer under the root directory, so a print can be read.
    public class ReportManager : IReportManager
    {
        private readonly string _rootDirectory;

        public ReportManager(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        public void Warmup()
        {
        }

        public async Task Print(ReportFile reportFile, string printer, int numCopies, Dictionary<string, IEnumerable> data)
        {
            var text = new StringBuilder();
            text.AppendLine($"Report: {reportFile.Name} ({reportFile.Id})");
            text.AppendLine($"Printer: {printer}");
            text.AppendLine($"Copies: {numCopies}");

            foreach (var dataSet in data)
            {
                text.AppendLine();
                text.AppendLine($"[{dataSet.Key}]");
                var rowNumber = 0;
                foreach (var row in dataSet.Value ?? Array.Empty<object>())
                {
                    rowNumber++;
                    text.AppendLine($"  #{rowNumber}");
                    if (row == null)
                        continue;

                    foreach (var property in row.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                        text.AppendLine($"    {property.Name} = {Format(row, property)}");
                }
            }

            var folder = Path.Combine(_rootDirectory, ToFileName(printer));
            Directory.CreateDirectory(folder);
            var fileName = $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{ToFileName(reportFile.Name ?? reportFile.Id ?? "report")}-{Guid.NewGuid():N}.txt";
            await File.WriteAllTextAsync(Path.Combine(folder, fileName), text.ToString());
        }

        public Task<bool> Design(ReportFile reportFile, Dictionary<string, IEnumerable> data, Func<ReportFile, Task> callback)
        {
            return Task.FromResult(false);
        }

        private static string Format(object row, System.Reflection.PropertyInfo property)
        {
            object? value;
            try
            {
                value = property.GetValue(row);
            }
            catch (Exception ex)
            {
                return $"<{(ex.InnerException ?? ex).GetType().Name}>";
            }

            return value switch
            {
                null => "",
                string s => s,
                IEnumerable e => $"[{e.Cast<object>().Count()} items]",
                _ => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? ""
            };
        }

        private static string ToFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':' }).ToHashSet();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
