// Stand-in for the host's interop enum RT_ThreeStatesSettingStorage.TThreeStatesSetting.
namespace RT_ThreeStatesSettingStorage
{
    public enum TThreeStatesSetting
    {
        Custom,
        ON,
        OFF,
        Ts_GrayedOut,
        Ts_Checked,
        Ts_Unchecked,
        EnabledNoEffect,
        DisabledNoEffect,
        Mixed
    }
}
