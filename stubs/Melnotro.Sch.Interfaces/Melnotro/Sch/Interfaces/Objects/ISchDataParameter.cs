// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataParameter.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataParameter : ISchDataComplexText
    {
        bool GetIsHidden();
        TParameterType GetParamType();
        void SetParamType(TParameterType argValue);
        uint GetColor();
        int GetFontID();
        TLocation GetLocation();
        string GetName();
        TRotationBy90 GetOrientation();
        void SetIsHidden(bool value);
        void SetReadOnlyState(TParameter_ReadOnlyState value);
        void SetShowName(bool value);
        string GetFormulaText();
        string GetDescription();
    }
}
