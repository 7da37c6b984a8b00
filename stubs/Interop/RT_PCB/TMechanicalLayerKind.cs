// Stand-in for the host's interop enum RT_PCB.TMechanicalLayerKind.
namespace RT_PCB
{
    public enum TMechanicalLayerKind
    {
        eNoMechanical,
        eMechanical_None,
        eMechanical_StiffenerOnTop,
        eMechanical_StiffenerOnBottom,
        eMechanicalLayer_DoubleSidedStiffener_Top,
        eMechanicalLayer_DoubleSidedStiffener_Bottom,
        eMechanical_FlexMaterial_Cover_Top,
        eMechanical_FlexMaterial_Cover_Bottom
    }
}
