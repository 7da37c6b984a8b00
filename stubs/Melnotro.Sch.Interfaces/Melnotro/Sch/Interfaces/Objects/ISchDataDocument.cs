// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataDocument.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataDocument : ISchDataObject
    {
        bool GetUseCustomSheet();
        int GetCustomX();
        int GetCustomY();
        int GetCustomXZones();
        int GetCustomYZones();
        int GetCustomMarginWidth();
        TSheetStyle GetSheetStyle();
        TSheetOrientation GetWorkspaceOrientation();
    }
}
