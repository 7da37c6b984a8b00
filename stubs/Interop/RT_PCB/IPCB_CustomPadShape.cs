// Stand-in for the host's interop interface RT_PCB.IPCB_CustomPadShape: a pad's custom shape per layer.
namespace RT_PCB
{
    public interface IPCB_CustomPadShape
    {
        IPCB_RegionShape GetProperty_CustomShape(Basic.TV7_Layer layer);
        void EditShapeOnLayer(Basic.TV7_Layer layer);
        void SetCustomShapeDefaultsOnLayer(Basic.TV7_Layer layer);
        void ResetMaskShapes();
        void SetProperty_CustomShapeKind(Basic.TV7_Layer layer, TShapeSubKind value);
        TShapeSubKind GetProperty_CustomShapeKind(Basic.TV7_Layer layer);
        IPCB_CustomShapeInfo GetState_CustomShapeInfo(Basic.TV7_Layer layer);
    }
}
