namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    /// <summary>
    /// The document kinds the PCB provider registers; each member's name is the kind's string.
    /// </summary>
    internal enum DocumentKind
    {
        PCB,
        PCBLIB,
        Pcb3DR
    }
}
