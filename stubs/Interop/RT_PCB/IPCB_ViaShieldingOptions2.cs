// Stand-in for the host's interop interface RT_PCB.IPCB_ViaShieldingOptions2.
namespace RT_PCB
{
    public interface IPCB_ViaShieldingOptions2
    {
        IPCB_Via GetState_TemplateVia();
        int GetState_RowStep();
        void SetState_RowStep(int value);
        bool GetState_Stagger();
        void SetState_Stagger(bool value);
        int GetState_Distance();
        void SetState_Distance(int value);
        int GetState_Step();
        void SetState_Step(int value);
        int GetState_RowCount();
        void SetState_RowCount(int value);
        bool GetState_AddCopper();
        void SetState_AddCopper(bool value);
        bool GetState_AddPolyCutout();
        void SetState_AddPolyCutout(bool value);
        bool GetState_MultipleObjects();
        void SetState_MultipleObjects(bool value);
        IPCB_Net GetState_ViaNet();
        void SetState_ViaNet(IPCB_Net value);
        string GetState_ViaNetName();
        void SetState_ViaNetName(string value);
        int GetState_ObjectCount();
        IPCB_Net GetState_Net();
        void SetState_Net(IPCB_Net value);
        bool GetState_KeepEqualViaPitch();
        void SetState_KeepEqualViaPitch(bool value);
        int GetState_ViaPitch();
        void SetState_ViaPitch(int value);
        bool GetState_FillInnerArea();
        void SetState_FillInnerArea(bool value);
        void AddNewTemplateLayerPair(Basic.TV7_Layer lowLayer, Basic.TV7_Layer highLayer);
        IPCB_DrillLayerPair GetState_TemplateLayerPairByIndex(int index);
        void ClearTemplateLayerPairs();
        int GetState_TemplateLayerPairsCount();
    }
}
