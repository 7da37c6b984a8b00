// Stand-in for the host's interop interface Rt_Schematic.ISch_Component.
namespace Rt_Schematic
{
    public interface ISch_Component : ISch_ParametrizedGroup
    {
        ISch_Pin[] GetPins();
        string GetState_DatabaseTableName();
        bool GetState_UseDBTableName();
        int GetState_PartCountNoPart0();
        ISch_Designator GetState_SchDesignator();
        string GetState_LibraryPath();
        string GetState_ItemGUID();
        string GetState_LibraryIdentifier();
        bool GetState_PartIdLocked();
        RT_Workspace.TComponentKind GetState_ComponentKind();
        string GetState_RevisionGUID();
        uint GetState_PinColor();
        string GetState_ComponentDescription();
        string GetState_SourceLibraryName();
        bool GetState_PinsMoveable();
        string GetState_Text();
        bool GetState_OverideColors();
        bool GetState_UseLibraryName();
        string GetState_SymbolReference();
        ISch_Parameter GetState_SchComment();
        string GetState_VaultGUID();
        bool GetState_IsMirrored();
        TRotationBy90 GetState_Orientation();
        int GetState_DisplayMode();
        bool GetState_ShowHiddenPins();
        string GetState_DesignItemId();
        int GetState_CurrentPartID();
        void SetState_CurrentPartID(int value);
        void SetState_DisplayMode(int value);
        void SetState_ShowHiddenPins(bool value);
        void SetState_Orientation(TRotationBy90 value);
        void Mirror(rt_basic.TLocation axis);
        void MoveToXY(int x, int y);
        void SetState_DesignItemId(string value);
        void AddSchObject(ISch_BasicContainer schObject);
        ISch_Parameter AddSchParameter();
        void Remove_Parameter(ISch_Parameter parameter);
        string GetState_LibReference();
        string FullPartDesignator(int partId);
        bool IsGenericComponent();
        bool IsMultiPartComponent();
        void SetState_DesignatorLocked(bool value);
        void SetState_ComponentDescription(string value);
        void SetState_ComponentKind(RT_Workspace.TComponentKind value);
        void SetState_SourceLibraryName(string value);
        void SetState_UseLibraryName(bool value);
        void SetState_DatabaseTableName(string value);
        void SetState_UseDBTableName(bool value);
        void SetState_VaultGUID(string value);
        void SetState_ItemGUID(string value);
        void SetState_RevisionGUID(string value);
        bool GetState_DesignatorLocked();
        ISch_BasicContainer GetState_SchBasicContainer();
        void UpdatePart_PreProcess();
        void UpdatePart_PostProcess();
        ISch_Implementation GetEmptyImplementation();
        ISch_Implementation AddSchImplementation();
        void AddImplementationToComponent(ISch_Implementation implementation);
        void RemoveSchImplementation(ISch_Implementation implementation);
        RT_ComponentSearch.TChooseComponentResult ChooseFromVault();
        void SetState_GenericComponentTemplateGuid(string value);
        void ApplyChosenComponent(RT_ComponentSearch.TComponentSearchResult componentSearchResult);
        void SetState_IsMirrored(bool value);
        void SetState_OverideColors(bool value);
        void SetState_PinColor(uint value);
        void SetState_PartIdLocked(bool value);
        void SetState_PinsMoveable(bool value);
        void RemoveSchObject(ISch_BasicContainer schObject);
        int GetState_DisplayModeCount();
        void AddPart();
    }
}
