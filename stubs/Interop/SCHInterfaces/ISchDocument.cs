// Stand-in for the host's interop interface SCHInterfaces.ISchDocument.
using rt_basic;
using Rt_Schematic;
namespace SCHInterfaces
{
    public interface ISchDocument : IParametrizedGroup
    {
        string GetState_DocumentName();
        ISelectedObjects GetState_SelectedObjects();
        void GraphicallyInvalidate();
        string GetState_UniqueId();
        RT_ClientServerInterface.IServerDocument ServerDocumentBasic();
        uint Get_UnderlineColorForDrawing(IBasicContainer container);
        bool IsEditableInCurrentView(IGraphicalObject graphicalObject);
        bool GetState_ShowTemplateGraphics();
        Rt_Schematic.TObjectId GetState_ObjectId();
        void UpdateDisplayForLogicalSheet();
        void UpdateDisplayForChangedPhysicalSheet(string physicalName);
        Rt_Schematic.TUnit GetState_Unit();
        void SetState_Unit(Rt_Schematic.TUnit value);
        ISch_SelectionFilter GetState_SelectionFilter();
        ISCH_DocumentInterface ServerDocument();
        RT_SafeInterfaceList.ISafeInterfaceList GetAllObjectsOfKind(Rt_Schematic.TObjectId kind);
        ISchExpressionManager GetExpressionManager();
        Rt_Schematic.TUnitSystem GetState_UnitSystem();
        IViewNotifier GetState_ViewNotifier();
        void Notify_FullUpdate();
        bool CanDeleteObject(IGraphicalObject graphicalObject);
        bool GetState_Layer1EngineImportActive();
        ISCH_GraphicalViewInterface GetGraphicalView();
        bool GetState_SnapGridOn();
        int GetState_SnapGridSize();
        void UpdateEnvironmentVariables();
        void I_RegisterInDocument(IBasicContainer container);
        int GridCoordinateUp(int value);
        void InitiatePlacementProcess(IGraphicalObject graphicalObject);
        void FinalizePlacementProcess(IGraphicalObject graphicalObject);
        int GetState_SheetSizeX();
        int GetState_SheetSizeY();
        int GetState_SystemFont();
        void MoveObjectToBeginning(IBasicContainer container);
        void MoveObjectToEnd(IBasicContainer container);
        void MoveObjectBeforeReference(IBasicContainer container, IBasicContainer reference);
        void MoveObjectBehindReference(IBasicContainer container, IBasicContainer reference);
        void MoveTemplateToBeginning();
        void SetState_DocumentName(string documentName);
        void SetState_InFileLoad(bool value);
        void SetState_ModifiedInLoad(bool value);
        void SetState_SuccessfullyLoaded(bool value);
        void SetVirtualWorldToWorkspaceSize();
        void UnregisterAndFreeAllObjectsOfKind(Rt_Schematic.TObjectId objectId);
        void Update_SheetStyle();
        void Zoom_All();
        void Zoom_Document();
        void Zoom_Filter();
        void Zoom_Selected();
        void I_UnRegisterFromDocument(IBasicContainer container);
        void SetOwner(RT_ClientServerInterface.IServerDocument owner);
        bool GetState_TitleBlockOn();
        bool GetState_ReferenceZonesOn();
        Rt_Schematic.TSheetDocumentBorderStyle GetState_DocumentBorderStyle();
        Rt_Schematic.TSheetStyle GetState_SheetStyle();
        int GetState_SheetMarginWidth();
        bool GetState_VisibleGridOn();
        int GetState_VisibleGridSize();
        int GetState_SheetZonesX();
        int GetState_SheetZonesY();
        Rt_Schematic.TSheetReferenceZoneStyle GetState_ReferenceZoneStyle();
        bool GetState_BorderOn();
    }
}
