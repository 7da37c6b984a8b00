// Stand-in for the host's Melnotro.Controls.Wpf.Settings.SettingsService.
namespace Melnotro.Controls.Wpf.Settings
{
    public static class SettingsService
    {
        public static SettingsFactory SettingsFactory { get; } = new SettingsFactory();
    }
}
