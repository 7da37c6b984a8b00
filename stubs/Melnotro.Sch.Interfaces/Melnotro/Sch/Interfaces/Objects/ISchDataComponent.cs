// Stand-in for the host's Melnotro.Sch.Interfaces.Objects.ISchDataComponent.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;

namespace Melnotro.Sch.Interfaces.Objects
{
    public interface ISchDataComponent : ISchDataGraphicalObject
    {
        string GetSheetPartFileName();
        string GetTargetFileName();
        int GetAllPinCount();
        int GetCurrentPartID();
        string GetLibReference();
        byte GetDisplayMode();
        string GetCustomDisplayModeName(byte displayMode);
        bool GetShowHiddenPins();
        bool GetShowHiddenFields();
        ISchDataParameter GetDesignator();
        ISchDataParameter GetComment();
        void SetDesignator(ISchDataDesignator value);
        void SetComment(ISchDataParameter value);
        TRotationBy90 GetOrientation();
        bool GetIsMirrored();
        string GetDesignItemId();
        ISchDataImplementation GetCurrentImplementation(string modelType);
        RT_Workspace.TComponentKind GetComponentKind();
        string GetGenericComponentTemplateGuid();
        void SetGeneralField(int value);
        ISchDataAliasList GetAliasList();
        string GetComponentDescription();
        bool GetDisplayFieldNames();
        bool GetOverideColors();
        int GetPartCount();
        uint GetPinColor();
        void SetLibReference(string value);
        int CountAllLevels();
        void ResetOrientation();
        void UpdatePrimitivesAccessibility();
        void ValidateImplementationsCurrentState();
        string GetSourceLibraryName();
        string GetDatabaseTableName();
        string GetVaultGUID();
        string GetItemGUID();
        string GetRevisionGUID();
        void SetDesignItemId(string value);
        string GetSymbolReference();
        bool GetUseLibraryName();
        bool GetUseDBTableName();
        System.Collections.Generic.IEnumerable<T> GetPins<T>() where T : ISchDataPin;
        bool GetDesignatorLocked();
        bool GetPartIdLocked();
        void SetPartIdLocked(bool value);
    }
}
