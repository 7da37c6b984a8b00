namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// The drill sub-categories of the Gerber layers tree, in the order of their names.
    /// </summary>
    public enum DrillFileKinds
    {
        gfkNPTH,
        gfkPTH,
        gfkBlindViaHoles,
        gfkMicroVias,
        gfkBackDrills
    }
}
