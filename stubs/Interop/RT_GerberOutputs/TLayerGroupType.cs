// Stand-in for the host's interop enum RT_GerberOutputs.TLayerGroupType.
namespace RT_GerberOutputs
{
    public enum TLayerGroupType
    {
        lgtAll,
        lgtCopperLayers,
        lgtSilkscreen,
        lgtSolderMask,
        lgtPasteMask,
        lgtMechanicalLayers,
        lgtOtherLayers,
        lgtCustomLayers,
        lgtBoardOutline,
        lgtDrills,
        lgtDrillDrawing,
        lgtDrillGuide,
        lgtViaStructures
    }
}
