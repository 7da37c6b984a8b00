// Stand-in for the host's interop enum RT_PCB.TDrillLayerPairType.
namespace RT_PCB
{
    public enum TDrillLayerPairType
    {
        eDrillLayerPairType_Normal,
        eDrillLayerPairType_MicroVia,
        eDrillLayerPairType_BackDrill,
        dpDefault = eDrillLayerPairType_Normal,
        dpMicrovia = eDrillLayerPairType_MicroVia,
        dpBackDrilling = eDrillLayerPairType_BackDrill
    }
}
