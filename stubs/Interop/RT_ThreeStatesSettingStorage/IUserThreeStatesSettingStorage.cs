// Stand-in for the host's interop interface RT_ThreeStatesSettingStorage.IUserThreeStatesSettingStorage.
namespace RT_ThreeStatesSettingStorage
{
    public interface IUserThreeStatesSettingStorage
    {
    }
}
