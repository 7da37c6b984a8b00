namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The document domain a data object belongs to; a provider's factory keeps only the data
    /// objects of its own domain.
    /// </summary>
    public enum DataObjectDomain
    {
        Misc,
        LayerStackManager,
        LocalFile,
        Variants,
        Schematic,
        Pcb,
        SystemDesign,
        Sch = Schematic, // The schematic factory's name for the schematic domain
        CommonTuning = Pcb, // The PCB data objects' name for the PCB domain, which the PCB factory keeps
        DigitalHarness = Schematic // The constraint data objects' name for the schematic domain
    }
}
