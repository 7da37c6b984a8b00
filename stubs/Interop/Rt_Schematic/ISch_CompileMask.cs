// Stand-in for the host's interop interface Rt_Schematic.ISch_CompileMask.
namespace Rt_Schematic
{
    public interface ISch_CompileMask : ISch_Rectangle
    {
        bool GetState_Collapsed();
        void SetState_Collapsed(bool value);
    }
}
