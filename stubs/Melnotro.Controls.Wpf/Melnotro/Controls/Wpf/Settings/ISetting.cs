// Stand-in for the host's Melnotro.Controls.Wpf.Settings.ISetting: one stored value.
namespace Melnotro.Controls.Wpf.Settings
{
    public interface ISetting
    {
        object SettingValue { get; set; }
    }
}
