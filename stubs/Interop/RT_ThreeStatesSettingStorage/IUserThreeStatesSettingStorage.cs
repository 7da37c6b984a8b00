// Stand-in for the host's interop interface RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage.
namespace RT_ThreeStatesSettingStorage
{
    public interface IUserThreeStatesSettingStorage
    {
        TThreeStatesSetting GetCurrentState();
        void SetCurrentState(TThreeStatesSetting value);
        bool GetSettingValue(int index);
        void SetSettingValue(int index, bool value);
    }
}
