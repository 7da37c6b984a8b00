// Stand-in for the host's interop interface RT_PCB.IPCB_Board.
namespace RT_PCB
{
    public interface IPCB_Board
    {
        string GetState_FileName();
        void GetState_ZTopBottom(out int top, out int bottom);
        IPCB_MasterLayerStack GetState_MasterStack();
        IPCB_BoardIterator BoardIterator_Create();
        void BoardIterator_Destroy(ref IPCB_BoardIterator iterator);
        IPCB_BoardOutline GetState_BoardOutline();
        void RemovePCBObject(IPCB_Primitive primitive);
        IPCB_MechanicalLayerPairs GetState_MechanicalPairs();
        string GetState_UniqueId();
        void AddPCBObject(IPCB_Primitive primitive);
        IPCB_LayerStack GetState_LayerStack();
        IPCB_LayerStack_V7 GetState_LayerStack_V7();
        IPCB_LayerObjectIterator LayerIterator();
        IPCB_LayerIterator LayerObjectIterator(Basic.TV6_LayerIteratorDefs layers);
        PCB_LayerObject LayerObject(int layerId);
        string LayerName(Basic.TV7_Layer layer);
        int GetState_XOrigin();
        int GetState_YOrigin();
        System.IntPtr I_ObjectAddress();
        TUnit GetState_DisplayUnit();
        void SetState_Navigate_HighlightObjectList(THighlightMethodSet methodSet, bool clearExisting);
        void AddObjectToHighlightObjectList(IPCB_Primitive primitive);
        void SetState_DisplayUnit(TUnit unit);
        void SetState_LayerColor(Basic.TV7_Layer layer, int color);
        int SelectedObjectsCount();
        IPCB_Primitive GetState_SelectecObject(int index);
        Basic.TV7_Layer GetState_RouteToolPathLayer();
        IPCB_Rule FindDominantRuleForObject(IPCB_Primitive primitive, TRuleKind ruleKind);
        IPCB_PrimitiveCounter GetPrimitiveCounter();
        Basic.TV7_Layer GetState_CurrentLayerV7();
        void SetState_CurrentLayerV7(Basic.TV7_Layer layer);
        void SetState_LayerIsDisplayed(Basic.TV7_Layer layer, bool value);
        void ViewManager_GraphicallyInvalidatePrimitive(IPCB_Primitive primitive);
        void ViewManager_UpdateLayerTabs();
        IPCB_PinPairsManager GetState_PinPairsManager();
        IPCB_PadViaLibrary GetState_PadViaLibrary();
        IPCB_PadViaLibrary GetState_PadViaCache();
        void UnlinkFromTemplate(IPCB_Primitive primitive);
        void LinkToTemplate(IPCB_Primitive primitive, IPCB_PadViaTemplate template);
        IPCB_PadViaLibrary FindLinkedBoardLibrary(IPCB_Primitive primitive);
        IPCB_DrillLayerPair GetState_LayerPairByPairEx(Basic.TV7_Layer lowLayer, Basic.TV7_Layer highLayer, TDrillLayerPairType pairType);
        int GetState_DrillLayerPairsCount();
        IPCB_DrillLayerPair GetState_LayerPair(int index);
        void GraphicalView_ZoomOnRect(int x1, int y1, int x2, int y2);
        void GraphicalView_ZoomRedraw();
        void AddMesh(string meshJson);
        void ClearMeshes();
        IPCB_SpatialIterator SpatialIterator_Create();
        void SpatialIterator_Destroy(ref IPCB_SpatialIterator iterator);
    }
}
