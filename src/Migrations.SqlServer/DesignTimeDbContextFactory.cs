using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Shared.Data.DbContexts;

namespace Migrations.SqlServer
{
    // Lets `dotnet ef migrations script` build the context for SQL Server; a script needs no connection.
    public class DesignTimeDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
    {
        /// <summary>
        /// MigrationsAssembly must name this project, so migrations are found here rather than in
        /// the context's assembly.
        /// </summary>
        public AppDbContext CreateDbContext(string[] args) => new(new DbContextOptionsBuilder<AppDbContext>()
            .UseSqlServer("Server=none;Database=none", o => o.MigrationsAssembly("Migrations.SqlServer"))
            .Options);
    }
}
