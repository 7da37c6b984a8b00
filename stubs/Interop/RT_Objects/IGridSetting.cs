// Stand-in for the host's interop interface RT_Objects.IGridSetting.
namespace RT_Objects
{
    public interface IGridSetting
    {
        bool GetState_SnapGridOn();
        int GetState_SnapGridSize();
    }
}
