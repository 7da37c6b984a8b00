// Stand-in for the host's interop enum RT_PCB.TLayerConstant: layer ids that belong to no layer partition (values as Melnotro.PCB.V7_Layer numbers them).
namespace RT_PCB
{
    public enum TLayerConstant : uint
    {
        eNoLayer = 0,
        eDrillGuideLayer = 55,
        eDrillDrawingLayer = 73,
        MULTILAYER = 74
    }
}
