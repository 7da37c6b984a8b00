using RT_PCB;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// The unit of the Gerber output; each value shares its number with the host's TUnit, so the
    /// dialog casts between them.
    /// </summary>
    public enum Units
    {
        Millimeters = TUnit.eUnitMM,
        Mils = TUnit.Eunit_Mils
    }
}
