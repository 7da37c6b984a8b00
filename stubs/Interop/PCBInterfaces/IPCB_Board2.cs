// Stand-in for the host's interop interface PCBInterfaces.IPCB_Board2.
namespace PCBInterfaces
{
    /// <summary>
    /// Extends both the board and primitive interfaces with view, selection, grid, rule and modify
    /// calls such as BeginModify, EndModify and CancelModify.
    /// </summary>
    public interface IPCB_Board2 : RT_PCB.IPCB_Board, RT_PCB.IPCB_Primitive
    {
        RT_PCB.IPCB_PinPairsManager GetState_PinPairsManager();
        RT_PCB.TDesignatorDisplayMode GetState_DesignatorDisplayMode();
        object GetState_GraphicalView();
        GraphicalInterface.IGraphicalView GetState_MainGraphicalView();
        Basic.TCoordRect GetState_ViewportRect();
        uint GetState_LayerColor(RT_PCB.TV6_Layer layer);
        void Update_PCBGraphicalView(bool refresh, bool redraw);
        bool GetState_IsLibrary();
        RT_PCB.IPCB_SmartUnionObject UnionManager_GetSmartUnionByIndex(int index);
        void UpdateSpecialStringsBounds();
        object GetState_ServerWindow();
        RT_PCB.IPCB_Rule CreateRuleObject(RT_PCB.TRuleKind kind);
        void RegisterWithPrimaryWarehouse(RT_PCB.IPCB_Primitive primitive);
        RT_PCB.IPCB_GridManager GetState_GridManager();
        void SelectedObjects_Add(RT_PCB.IPCB_Primitive primitive);
        IPCB_SelectionFilter GetState_SelectionFilter();
        void SelectedObjects_BeginUpdate();
        void SelectedObjects_Clear();
        void SelectedObjects_EndUpdate();
        void ViewManager_UpdateViews();
        IPCB_UIManager GetState_UIManager();
        new string GetState_UniqueId();
        new System.IntPtr I_ObjectAddress();
        IPCB_CursorSnapOptions GetState_CursorSnapOptions();
        RT_PCB.IPCB_Sheet GetState_PCBSheet();
        void BeginModify();
        void EndModify();
        void CancelModify();
        bool ChooseLocation(ref int x, ref int y, string prompt);
        int GetProperty_OriginX();
        int GetProperty_OriginY();
        void SetState_DocumentHasChanged();
        void ViewManager_InvalidateWindows();
        void SetupRouteToolPathLayer(Basic.TV7_Layer layer);
        RT_PCB.TPolygonNameTemplates GetState_PolygonNameTemplate();
        void SetState_PolygonNameTemplate(RT_PCB.TPolygonNameTemplates value);
        void SetState_DesignatorDisplayMode(RT_PCB.TDesignatorDisplayMode value);
    }
}
