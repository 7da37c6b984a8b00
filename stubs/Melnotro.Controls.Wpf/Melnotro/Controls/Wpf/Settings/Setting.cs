// Stand-in for the host's Melnotro.Controls.Wpf.Settings.Setting: one stored value.
namespace Melnotro.Controls.Wpf.Settings
{
    public class Setting : ISetting
    {
        public object SettingValue { get; set; }
    }
}
