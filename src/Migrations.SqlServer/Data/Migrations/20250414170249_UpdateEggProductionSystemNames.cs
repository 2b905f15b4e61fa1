#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#pragma warning disable EF1001 // Internal EF Core API usage.

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class UpdateEggProductionSystemNames : Migration
    {
    }
}
