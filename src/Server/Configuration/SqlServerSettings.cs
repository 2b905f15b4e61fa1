/*
 * Holds SQL Server connection settings and turns them into a connection string with
 * SqlConnectionStringBuilder.
 */
using Microsoft.Data.SqlClient;

namespace Server.Configuration
{
    public class SqlServerSettings
    {
        public string Server { get; set; } = "localhost";
        public string Database { get; set; } = "Warehouse";
        public bool IntegratedSecurity { get; set; }
        public string? User { get; set; }
        public string? Password { get; set; }
        /// <summary>
        /// By default the server certificate is accepted without validation.
        /// </summary>
        public bool TrustServerCertificate { get; set; } = true;

        public string GetConnectionString()
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = Server,
                InitialCatalog = Database,
                IntegratedSecurity = IntegratedSecurity,
                TrustServerCertificate = TrustServerCertificate
            };

            // With integrated security, User and Password are left out of the string; otherwise a
            // null becomes an empty value.
            if (!IntegratedSecurity)
            {
                builder.UserID = User ?? "";
                builder.Password = Password ?? "";
            }

            // The builder quotes any value that contains separators such as a semicolon.
            return builder.ToString();
        }
    }
}
