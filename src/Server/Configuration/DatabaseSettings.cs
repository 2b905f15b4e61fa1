/*
 * Holds the engine choice together with both engines' settings; both sections exist whatever
 * DatabaseProvider selects.
 */
namespace Server.Configuration
{
    public class DatabaseSettings
    {
        public DatabaseProvider DatabaseProvider { get; set; } = DatabaseProvider.Sqlite;
        public SqliteSettings Sqlite { get; set; } = new SqliteSettings();
        public SqlServerSettings SqlServer { get; set; } = new SqlServerSettings();
    }
}
