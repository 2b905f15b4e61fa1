/*
 * Gives this partial Entity Framework Core migration a public parameterless constructor, with
 * warning 8981 suppressed for the file.
 */
#pragma warning disable 8981

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddPackagingMaterialAllocationTable : Migration
    {
        /// <summary>
        /// The body is empty, so constructing the migration sets up no state of its own.
        /// </summary>
        public AddPackagingMaterialAllocationTable() { }
    }
}
