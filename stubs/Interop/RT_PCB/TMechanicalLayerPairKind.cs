// Stand-in for the host's interop enum RT_PCB.TMechanicalLayerPairKind.
namespace RT_PCB
{
    public enum TMechanicalLayerPairKind
    {
        eMechanicalLayerPairKind_Undefined,
        eMechanicalLayerPairKind_Assembly,
        eMechanicalLayerPairKind_Coating,
        eMechanicalLayerPairKind_ComponentCenter,
        eMechanicalLayerPairKind_ComponentOutline,
        eMechanicalLayerPairKind_Courtyard,
        eMechanicalLayerPairKind_Designator,
        eMechanicalLayerPairKind_Dimension,
        eMechanicalLayerPairKind_GluePoints,
        eMechanicalLayerPairKind_GoldPlating,
        eMechanicalLayerPairKind_Value,
        eMechanicalLayerPairKind_3DBody
    }
}
