// Stand-in for the host's interop interface SCHInterfaces.ISchParameter.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchParameter
    {
        bool GetState_AllowDatabaseSynchronize();
        bool GetState_AllowLibrarySynchronize();
        bool GetState_Autoposition();
        TParameterType GetState_ParamType();
        TTextHorzAnchor GetState_TextHorzAnchor();
        TTextVertAnchor GetState_TextVertAnchor();
        bool GetState_ShowName();
        string GetState_Name();
        bool GetState_IsHidden();
        string GetState_Text();
        void SetState_Text(string value);
        void SetState_Color(uint value);
        void SetState_ReadOnlyState(TParameter_ReadOnlyState value);
    }
}
