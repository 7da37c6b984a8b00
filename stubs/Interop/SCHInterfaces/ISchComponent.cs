// Stand-in for the host's interop interface SCHInterfaces.ISchComponent.
using Basic;
using rt_basic;
using Rt_Schematic;
using RT_SchDataModel;
namespace SCHInterfaces
{
    public interface ISchComponent : IParametrizedGroup, IBasicContainer
    {
        bool GetShowHiddenPins();
        int GetState_ComponentKind();
        int GetState_CurrentPartID();
        bool GetState_DesignatorLocked();
        byte GetState_DisplayMode();
        bool GetState_PartIdLocked();
        bool GetState_PinsMoveable();
        bool GetState_ShowHiddenFields();
        bool GetState_UseDBTableName();
        bool GetState_UseLibraryName();
        bool GetState_ShowHiddenPins();
        TRotationBy90 GetState_Orientation();
        bool GetState_IsMirrored();
        IDesignator GetState_Designator();
        ISchParameter GetState_Comment();
        void SetState_Dimmed(bool value);
        ISchDocument GetDocument();
        IImplementation GetState_ImplementationCurrentByModelType(string modelType);
        object GetState_VariantComponent();
        bool GetState_HasVariantComponent();
        ISchParameter GetState_ParameterByName(string name);
        string GetState_DesignItemId();
        void PurgeUnusedDisplayModes(IBits keptModes);
        void SetCommentToLibRefIfNecessary();
        void SetState_DatabaseTableName(string value);
        void SetState_DesignItemId(string value);
        void SetState_DisplayMode(byte value);
        void SetState_ShowHiddenFields(bool value);
        void SetState_SourceLibraryName(string value);
        void SetState_UseDBTableName(bool value);
        void SetState_UseLibraryName(bool value);
        void SetState_xSizeySize();
        ushort GetState_GeneralField2();
        void SetState_GeneralField2(ushort value);
        void SetState_LongGeneralField2(int value);
        void MoveToXY(int x, int y);
        void RotateBy90(TLocation centerLocation, TRotationBy90 rotateBy);
        void OffsetParameters_Default();
        void AddConfiguratorNameIfNecessary();
        void ConvertLibraryData_OldToNew();
        void PrepareForPlacingFromDesignLibrary(string placementParameters);
        void SetState_FromDatabaseParameters(string parameters);
        string GetState_ComponentDescription();
        string GetState_LibReference();
        void SetState_LibReference(string value);
        void SetState_SymbolItemGUID(string value);
        void SetState_SymbolRevisionGUID(string value);
        void SetState_CurrentPartID(int value);
        void SetState_ShowHiddenPins(bool value);
        void SetState_OwnerIndexForSave(int value);
        void AddAllToListForSave(RT_SafeInterfaceList.ISafeInterfaceList oldObjectsList, RT_SafeInterfaceList.ISafeInterfaceList newObjectsList);
        void MarkStyleEntryInStyleTable();
        void UpdatePrimitivesAccessibility();
        void AddPart();
        void AddDisplayMode();
        void DeletePart(int partId);
        void DeleteDisplayMode(byte displayMode);
        string FullPartDesignator(int partId);
        IAlternatePinFunctionHover GetState_AlternatePinFunctionHover();
        void GetState_ImplementationsByModelType(RT_SafeInterfaceList.ISafeInterfaceList list, string modelType);
        void LockImplementationsIfIntegrated();
        void TrySetCurrentFootprintFromParameters(string parameters);
        bool UserParameterExists(string parameters, string parameterName);
        void SetState_DesignatorLocked(bool value);
        ISchParameter AddParameter(Rt_Schematic.TParameterType parameterType, string name, string value);
    }
}
