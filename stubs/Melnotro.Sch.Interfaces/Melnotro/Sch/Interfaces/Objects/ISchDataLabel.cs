// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataLabel.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataLabel : ISchDataGraphicalObject
    {
        string GetText();
        TRotationBy90 GetOrientation();
        bool GetIsMirrored();
        void SetText(string value);
        TTextJustification GetJustification();
        void UpdateFontIDFromOrientation(bool argDisplayAsRotated);
    }
}
