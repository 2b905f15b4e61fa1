/*
 * Runs a local report-file service against a new temporary directory, reached through a stub app
 * helper, and checks the .frx files it writes under Reports. One test follows a report through
 * add, listing by type, update, reading content, last-update time and delete. The other checks
 * that type ids or paths that resolve outside Reports throw UnauthorizedAccessException.
 */
using NuGet.Versioning;
using Reporting.Services;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Tests.Shared
{
	public class ReportFileServiceTests : IDisposable
	{
		/// <summary>
		/// The tests set only PermanentDataDirectory on this stub, so the other directories stay
		/// empty and the version stays 1.0.0.
		/// </summary>
		private sealed class TempAppHelper : IAppHelperService
		{
			public SemanticVersion RuntimeVersion { get; } = new(1, 0, 0);
			public string BaseDirectory { get; init; } = "";
			public string PermanentDirectory { get; init; } = "";
			public string PermanentDataDirectory { get; init; } = "";
			public string UpdatesDirectory { get; init; } = "";
		}

		private readonly string _dataDirectory = Directory.CreateTempSubdirectory("t2-reports-").FullName;

		private readonly LocalReportFileService _service;

		public ReportFileServiceTests()
		{
			_service = new LocalReportFileService(new TempAppHelper { PermanentDataDirectory = _dataDirectory }, new ReportTypeService());
		}

		/// <summary>
		/// xUnit creates and disposes one instance for each test, so every test gets its own empty
		/// directory, and the recursive delete removes whatever the service wrote.
		/// </summary>
		public void Dispose() => Directory.Delete(_dataDirectory, true);

		[Fact]
		public async Task Adds_lists_finds_updates_and_deletes_a_report_file()
		{
			var added = await _service.AddAsync(new ReportFile { ReportTypeId = ReportType.Documents, Name = "Fatura" });
			// A file lands in Reports/<type id>/ and its name gains .frx. The next assert shows
			// that ReportType.Documents is the string documents and that a new file has Size 0.
			var path = Path.Combine(_dataDirectory, "Reports", "documents", "Fatura.frx");
			Assert.True(File.Exists(path));
			Assert.Equal((Path.Combine("documents", "Fatura.frx"), "Fatura.frx", "documents", 0L), (added.RelativePath, added.Name, added.ReportTypeId, added.Size));

			Assert.Equal(added.Id, Assert.Single(await _service.GetByTypeIdAsync(ReportType.Documents)).Id);
			Assert.Empty(await _service.GetByTypeIdAsync(ReportType.PalletLabels));
			Assert.Single(await _service.GetAllAsync());

			added.Content = new byte[] { 1, 2, 3 };
			var updated = await _service.UpdateAsync(added);
			Assert.Equal(3, updated.Size);
			// The update writes the bytes and reports their length as Size, but returns the entity
			// without Content, so reading the bytes back needs includeContent: true.
			Assert.Null(updated.Content);
			Assert.Equal(new byte[] { 1, 2, 3 }, (await _service.FindByIdAsync(added.Id, includeContent: true))!.Content);
			Assert.Equal(updated.LastModified, await _service.GetLastUpdatedAt());
			// Adding a name that exists keeps its content.
			Assert.Equal(3, (await _service.AddAsync(new ReportFile { ReportTypeId = ReportType.Documents, Name = "Fatura" })).Size);

			Assert.True(await _service.DeleteAsync(added));
			Assert.False(File.Exists(path));
			Assert.Null(await _service.FindByIdAsync(added.Id));
			// With no report files left, the last-update time is null.
			Assert.Null(await _service.GetLastUpdatedAt());
		}

		[Fact]
		public async Task Refuses_paths_outside_the_reports_directory()
		{
			var outside = new ReportFile { Id = "x", RelativePath = Path.Combine("..", "x.frx"), Content = new byte[] { 1 } };
			await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.AddAsync(new ReportFile { ReportTypeId = "..", Name = "x" }));
			await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.UpdateAsync(outside));
			await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.DeleteAsync(outside));
			await Assert.ThrowsAsync<UnauthorizedAccessException>(() => _service.GetByTypeIdAsync(Path.GetTempPath()));
			// Reports/../x.frx resolves to the data directory itself, so this shows the refused
			// update wrote nothing before it threw.
			Assert.False(File.Exists(Path.Combine(_dataDirectory, "x.frx")));
			// An update that names a path but sets neither Id nor Content throws
			// ArgumentNullException instead.
			await Assert.ThrowsAsync<ArgumentNullException>(() => _service.UpdateAsync(new ReportFile { RelativePath = "documents/y.frx" }));
		}
	}
}
