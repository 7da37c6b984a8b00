namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// The categories of the Gerber layers tree, in the order of its category names.
    /// </summary>
    public enum TLayerGroupType
    {
        lgtBoardOutline,
        lgtCopperLayers,
        lgtSilkscreen,
        lgtSolderMask,
        lgtPasteMask,
        lgtMechanicalLayers,
        lgtViaStructures,
        lgtOtherLayers,
        lgtCustomLayers,
        lgtDrills,
        lgtDrillDrawing,
        lgtDrillGuide,
        lgtAll
    }
}
