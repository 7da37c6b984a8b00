// Stand-in for the host's interop interface SCHInterfaces.IImplementation.
using Rt_Schematic;

namespace SCHInterfaces
{
    public interface IImplementation : IBasicContainer
    {
        ISchParameter AddParameter(TParameterType type, string name, string value);
        void RemoveParameter(ISchParameter parameter);
        new ISchParameter GetState_ParameterByName(string name);
        string GetState_MapAsString();
        void SetState_MapAsString(string value);
        string GetState_ModelName();
        void SetState_ModelName(string value);
        void SetState_ModelType(string value);
        IMapDefiner GetState_DefinerByInterfaceDesignator(string designator);
        string GetState_ModelType();
        string GetState_Description();
        bool GetState_IsCurrent();
        void SetState_IsCurrent(bool value);
        void LockDatabaseImplementation();
        void SetState_ModelVaultGUID(string value);
        void SetState_ModelItemGUID(string value);
        void SetState_ModelRevisionGUID(string value);
        bool Import_FromUser_ReadOnly();
    }
}
