// Stand-in for the host's Melnotro.Controls.Wpf.Settings.ISettingsManager: named settings of one section.
namespace Melnotro.Controls.Wpf.Settings
{
    public interface ISettingsManager
    {
        Setting GetOrCreateSetting<T>(string name, T defaultValue);

        void SaveSettings();
    }
}
