/*
 * Loads AppSettings from settings.json in the permanent data directory, writing a file of defaults
 * on the first run so there is one to edit.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Shared.Interfaces;

namespace Server.Configuration
{
    public class SettingsManager
    {
        public const string FileName = "settings.json";

        /// <summary>
        /// Property names match case-insensitively, and the enum converter writes DatabaseProvider
        /// as its name, for example SqlServer.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() }
        };

        private readonly IAppHelperService _appHelperService;

        public SettingsManager(IAppHelperService appHelperService)
        {
            _appHelperService = appHelperService;
        }

        public AppSettings LoadSettings()
        {
            var path = Path.Join(_appHelperService.PermanentDataDirectory, FileName);

            // The defaults returned are the same ones just written to the file.
            if (!File.Exists(path))
            {
                var defaults = new AppSettings();
                File.WriteAllText(path, JsonSerializer.Serialize(defaults, _jsonOptions));

                return defaults;
            }

            // A file holding JSON null gives fresh defaults, and properties missing from the file
            // keep their initializer values. Malformed JSON throws out of LoadSettings.
            return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(path), _jsonOptions) ?? new AppSettings();
        }
    }
}
