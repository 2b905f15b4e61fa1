/*
 * Applies only the pending EF Core migrations whose names contain the given version, one at a time
 * in pending order.
 */
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

namespace Shared.DB.Services;

public class VersionedMigrationService(AppDbContext appDbContext)
{
    private readonly AppDbContext _appDbContext = appDbContext;

    public async Task RunMigrations(Version targetVersion)
    {
        var migrations = (await _appDbContext.Database.GetPendingMigrationsAsync()).Where(m => MigrationBelongsToVersion(m, targetVersion));

        foreach (var migration in migrations)
        {
            Console.WriteLine($"Migrating: {migration}");
            // Migrating to a named migration also applies any earlier pending ones.
            await _appDbContext.Database.GetService<IMigrator>().MigrateAsync(migration);
        }
    }

    /// <summary>
    /// For 1.2.3 the pattern rejects "11.2.3" and "1.2.30", because no digit may touch either end.
    /// ToString(3) throws if the version has fewer than three parts.
    /// </summary>
    private bool MigrationBelongsToVersion(string? migrationName, Version? targetVersion)
    {
        return Regex.IsMatch(migrationName, $@"(?<!\d){Regex.Escape(targetVersion.ToString(3))}(?!\d)");
    }
}
