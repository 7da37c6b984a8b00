// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPort.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPort : ISchDataGraphicalObject
    {
        TPortStyle GetStyle();
        int GetWidth();
        string GetName();
        string GetHarnessType();
        int GetHeight();
        void SetName(string value);
        void SetHarnessType(string value);
        void SetStyle(TPortArrowStyle value);
        void SetBorderWidth(TSize value);
        void SetIOType(TPortIO value);
        TPortIO GetIOType();
        void SetAlignment(THorizontalAlign value);
        void SetTextColor(uint value);
        void SetFontID(int value);
        void SetWidth(int value);
        void SetHeight(int value);
        void SetAutoSize(bool value);
    }
}
