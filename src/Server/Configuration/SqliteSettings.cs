/*
 * Names the SQLite database file and joins it to the data directory the caller passes, with
 * server.db as the default name.
 */
using Microsoft.Data.Sqlite;

namespace Server.Configuration
{
    public class SqliteSettings
    {
        public string FileName { get; set; } = "server.db";

        public string GetConnectionString(string dataDirectory)
        {
            return new SqliteConnectionStringBuilder { DataSource = Path.Join(dataDirectory, FileName) }.ToString();
        }
    }
}
