using System.Configuration;

namespace Norrovo.Runtime.Core.Settings
{
    /// <summary>
    /// Reads the runtime's switches from the appSettings of the application's config file.
    /// </summary>
    internal class GlobalSettingsManager
    {
        private static readonly GlobalSettingsManager instance = new GlobalSettingsManager();

        public static GlobalSettingsManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True only when the setting is present and reads as true; missing or other values are false.
        /// </summary>
        public bool ReadBooleanSetting(string name)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[name], out value) && value;
        }
    }
}
