// Stand-in for the host's Melnotro.Controls.Wpf.Settings.ISettingsManager: named settings of one section.
namespace Melnotro.Controls.Wpf.Settings
{
    public interface ISettingsManager
    {
        Setting GetOrCreateSetting<T>(string name, T defaultValue);

        /// <summary>The setting of that name if it was read or made before, else null.</summary>
        ISetting FindExisitingOrCachedSetting<T>(string name, T value);

        void SaveSettings();
    }
}
