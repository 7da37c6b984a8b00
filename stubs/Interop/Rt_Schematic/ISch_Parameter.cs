// Stand-in for the host's interop interface Rt_Schematic.ISch_Parameter.
namespace Rt_Schematic
{
    public interface ISch_Parameter : ISch_ComplexText
    {
        string GetState_Handle();
        TParameterType GetState_ParamType();
        bool GetState_AllowLibrarySynchronize();
        bool GetState_ShowName();
        string GetState_Name();
        void SetState_Name(string value);
        bool GetState_AllowDatabaseSynchronize();
        bool GetState_ValueIsReadOnly();
        bool GetState_IsSystemParameter();
        string GetState_CalculatedValueString();
        ISch_Parameter GetSafeParameterObject();
        void RestoreFromCopy(ISch_Parameter source);
    }
}
