// Stand-in for the host's interop interface Rt_Schematic.ISch_Junction.
namespace Rt_Schematic
{
    public interface ISch_Junction : ISch_GraphicalObject
    {
        TSize GetState_Size();
        void SetState_Size(TSize value);
    }
}
