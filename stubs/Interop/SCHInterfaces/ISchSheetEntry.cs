// Stand-in for the host's interop interface SCHInterfaces.ISchSheetEntry.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchSheetEntry
    {
        TPortArrowStyle GetState_Style();
        TPortIO GetState_IOType();
        TArrowKind GetState_ArrowKind();
    }
}
