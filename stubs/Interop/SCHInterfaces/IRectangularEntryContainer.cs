// Stand-in for the host's interop interface SCHInterfaces.IRectangularEntryContainer.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface IRectangularEntryContainer
    {
        TSize GetState_LineWidth();
        int GetState_YSize();
        int GetState_XSize();
        TLocation GetState_Location();
        uint GetState_AreaColor();
    }
}
