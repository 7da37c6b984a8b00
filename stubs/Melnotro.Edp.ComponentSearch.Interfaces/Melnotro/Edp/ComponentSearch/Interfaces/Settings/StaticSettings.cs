// Stand-in for the component search contract Melnotro.Edp.ComponentSearch.Interfaces.Settings.StaticSettings.
namespace Melnotro.Edp.ComponentSearch.Interfaces.Settings
{
    public class StaticSettings
    {
        public string SettingsServerName { get; set; }

        public string HelpServerName { get; set; }

        public string ColumnSelectionRegKeyPathFormat { get; set; }
    }
}
