// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataBasicEntry: an entry on the side of a sheet symbol or harness connector.
using Rt_Schematic;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataBasicEntry : ISchDataGraphicalObject
    {
        TLeftRightSide GetSide();
        void SetSide(TLeftRightSide value);
        int GetDistanceFromTop();
        void SetDistanceFromTop(int value);
        uint GetTextColor();
        void SetTextColor(uint value);
        int GetTextFontID();
        void SetTextFontID(int value);
        TBusTextStyle GetTextStyle();
        void SetTextStyle(TBusTextStyle value);
        string GetName();
        void SetName(string value);
        string GetHarnessType();
        void SetHarnessType(string value);
    }
}
