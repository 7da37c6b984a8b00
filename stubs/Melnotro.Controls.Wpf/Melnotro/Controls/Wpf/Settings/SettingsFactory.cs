// Stand-in for the host's settings factory: one manager a section and application.
using System.Collections.Generic;

namespace Melnotro.Controls.Wpf.Settings
{
    public class SettingsFactory
    {
        private readonly Dictionary<string, ISettingsManager> managers = new Dictionary<string, ISettingsManager>();

        public ISettingsManager GetSettingsManager(string sectionName, string applicationName)
        {
            var key = applicationName + "/" + sectionName;
            if (!managers.TryGetValue(key, out var manager))
            {
                manager = new SettingsManager();
                managers[key] = manager;
            }

            return manager;
        }
    }
}
