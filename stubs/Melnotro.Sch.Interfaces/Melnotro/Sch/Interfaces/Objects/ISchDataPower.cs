// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataPower.
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataPower : ISchDataGraphicalObject
    {
        void SetStyle(TPowerObjectStyle argValue);
        void SetShowNetName(bool argValue);
        void SetIsCrossSheetConnector(bool argValue);
        TPowerObjectStyle GetStyle();
        bool GetShowNetName();
        int GetFontID();
        bool GetIsCrossSheetConnector();
        TTextJustification GetJustification();
        TRotationBy90 GetOrientation();
        string GetText();
        string GetFormulaText();
        bool GetIsMirrored();
        string GetUrl();
    }
}
