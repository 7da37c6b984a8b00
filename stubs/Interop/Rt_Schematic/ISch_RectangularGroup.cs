// Stand-in for the host's interop interface Rt_Schematic.ISch_RectangularGroup.
namespace Rt_Schematic
{
    public interface ISch_RectangularGroup : ISch_ParametrizedGroup
    {
        int GetState_XSize();
        int GetState_YSize();
        void SetState_XSize(int value);
        void SetState_YSize(int value);
        void SetState_xSizeySize();
    }
}
