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
        void SetState_AllowLibrarySynchronize(bool value);
        void SetState_Autoposition(bool value);
        string GetState_Description();
        void SetState_Description(string value);
        void SetState_FontId(int value);
        void SetState_IsHidden(bool value);
        void SetState_Justification(TTextJustification value);
        void SetState_Orientation(TRotationBy90 value);
        void SetState_ShowName(bool value);
        ISch_BasicContainer GetState_Container();
        void SetState_ReadOnlyState(TParameter_ReadOnlyState value);
        bool GetState_IsConfigurable();
        ISch_BasicContainer GetState_SchBasicContainer();
        TParameter_ReadOnlyState GetState_ReadOnlyState();
    }
}
