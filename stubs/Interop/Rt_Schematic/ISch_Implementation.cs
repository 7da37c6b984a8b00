// Stand-in for the host's interop interface Rt_Schematic.ISch_Implementation.
namespace Rt_Schematic
{
    public interface ISch_Implementation
    {
        bool GetState_IsCurrent();
        string GetState_ModelName();
        string GetState_ModelType();
        string GetState_UniqueId();
        void SetState_ModelName(string value);
        string GetState_ParameterValue(string name);
        void SetState_ParameterValue(string name, string value);
        string[] GetState_ParameterNames();
        void SetState_IsCurrent(bool value);
        int GetState_DatafileLinkCount();
        ISch_ModelDatafileLink GetState_SchDatafileLink(int index);
        string GetState_Description();
        void SetState_ModelType(string value);
        void SetState_Description(string value);
        void SetState_ModelRevisionGUID(string value);
        void SetState_ModelVaultGUID(string value);
        bool Import_FromUser();
    }
}
