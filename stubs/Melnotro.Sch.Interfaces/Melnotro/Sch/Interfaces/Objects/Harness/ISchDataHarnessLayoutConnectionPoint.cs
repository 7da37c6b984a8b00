// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.Harness.ISchDataHarnessLayoutConnectionPoint.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects.Harness
{
    public interface ISchDataHarnessLayoutConnectionPoint : ISchDataGraphicalObject
    {
        void SetStyle(THarnessLayoutConnectionPointStyle value);
        THarnessLayoutConnectionPointStyle GetStyle();
        TRotationBy90 GetOrientation();
        void SetOrientation(TRotationBy90 value);
        int GetFontID();
        void SetFontID(int value);
        string GetText();
        void SetText(string value);
    }
}
