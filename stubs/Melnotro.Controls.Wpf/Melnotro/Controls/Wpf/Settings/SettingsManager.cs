// Stand-in for the host's settings manager: holds the settings of one section for the life of the process.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf.Settings
{
    public class SettingsManager : ISettingsManager
    {
        private readonly Dictionary<string, Setting> settings = new Dictionary<string, Setting>();

        public Setting GetOrCreateSetting<T>(string name, T defaultValue)
        {
            if (!settings.TryGetValue(name, out var setting))
            {
                setting = new Setting { SettingValue = defaultValue };
                settings[name] = setting;
            }

            return setting;
        }

        public ISetting FindExisitingOrCachedSetting<T>(string name, T value) => settings.TryGetValue(name, out var setting) ? setting : null;

        public void SaveSettings()
        {
        }
    }
}
