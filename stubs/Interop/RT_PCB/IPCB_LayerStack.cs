// Stand-in for the host's interop interface RT_PCB.IPCB_LayerStack.
namespace RT_PCB
{
    public interface IPCB_LayerStack
    {
        IPCB_LayerObjectIterator Iterator();
        IPCB_LayerObject LayerObject(TV6_Layer layer);
        IPCB_LayerObject First(TLayerClassID layerClass);
        IPCB_LayerObject Next(TLayerClassID layerClass, IPCB_LayerObject current);
        string GetState_Name();
        IPCB_Board Board();
        int LayerNumberInStack(IPCB_LayerObject layer);
        int LayerNumberInStack(Basic.TV7_Layer layer);
        Basic.TV7_Layer GetState_TopSignalLayer();
        Basic.TV7_Layer GetState_BottomSignalLayer();
        string Id();
        bool GetState_IsFlex();
        uint GetState_Color();
        void SetState_Color(uint value);
        IPCB_LayerObject LayerObject(Basic.TV7_Layer layer);
        IPCB_LayerObject Previous(TLayerClassID layerClass, IPCB_LayerObject current);
        IPCB_LayerObjectIterator Iterator(TLayerClassID layerClass);
        IPCB_LayerObjectIterator Iterator(TLayerClassID layerClass, IPCB_LayerObject low, IPCB_LayerObject high);
    }
}
