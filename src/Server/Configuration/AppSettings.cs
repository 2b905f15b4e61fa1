namespace Server.Configuration
{
    public class AppSettings
    {
        /// <summary>
        /// Always initialised, so a file without a Database section still gets the defaults.
        /// </summary>
        public DatabaseSettings Database { get; set; } = new DatabaseSettings();

        // Base URL of a Velopack web feed; each application's releases are under <UpdateUrl>/<ApplicationType>/. Empty: no downloads.
        public string? UpdateUrl { get; set; }
    }
}
