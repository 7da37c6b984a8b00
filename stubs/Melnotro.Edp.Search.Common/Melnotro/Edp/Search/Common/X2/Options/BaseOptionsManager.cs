// Stand-in for the shared search class Melnotro.Edp.Search.Common.X2.Options.BaseOptionsManager: settings by section and key,
// held per settings server for the life of the process.
using System.Collections.Generic;

namespace Melnotro.Edp.Search.Common.X2.Options
{
    public abstract class BaseOptionsManager
    {
        private static readonly Dictionary<string, Dictionary<string, object>> Servers = new Dictionary<string, Dictionary<string, object>>();
        private readonly Dictionary<string, object> values;

        protected BaseOptionsManager(string settingsServerName)
        {
            lock (Servers)
            {
                if (!Servers.TryGetValue(settingsServerName ?? string.Empty, out values))
                {
                    Servers[settingsServerName ?? string.Empty] = values = new Dictionary<string, object>();
                }
            }
        }

        protected T Load<T>(string section, string key, T defaultValue = default(T)) =>
            values.TryGetValue(section + "/" + key, out var value) && value is T stored ? stored : defaultValue;

        protected void Save<T>(string section, string key, T value) => values[section + "/" + key] = value;

        protected bool IsSettingExist(string section, string key) => values.ContainsKey(section + "/" + key);
    }
}
