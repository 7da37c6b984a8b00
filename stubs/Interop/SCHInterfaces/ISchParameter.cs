// Stand-in for the host's interop interface SCHInterfaces.ISchParameter.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchParameter : IComplexText
    {
        bool GetState_AllowDatabaseSynchronize();
        bool GetState_AllowLibrarySynchronize();
        TParameterType GetState_ParamType();
        void SetState_ParamType(TParameterType value);
        bool GetState_ShowName();
        void SetState_ShowName(bool value);
        string GetState_Name();
        void SetState_Name(string value);
        new string GetState_Text();
        void SetState_Text(string value);
        void SetState_ReadOnlyState(TParameter_ReadOnlyState value);
        TParameter_ReadOnlyState GetState_ReadOnlyState();
        bool GetState_IsSystemParameter();
        bool GetState_IsRule();
        void SetState_Location(TLocation value);
        void PreProcess_Import_FromUser();
        void PostProcess_Import_FromUser();
        void CopyTo_PreferenceAttributes(ISchParameter target);
        uint GetState_DisplayColor();
        int GetState_DisplayFontId();
    }
}
