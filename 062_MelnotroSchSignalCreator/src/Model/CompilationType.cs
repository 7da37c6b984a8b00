namespace Melnotro.Sch.SignalCreator.Model
{
    /// <summary>
    /// Physical: the whole project, flattened into its sheet instances; logical: one sheet as drawn,
    /// used by all its channels (a <c>ProjectDataLogical</c>). Sheet parameters (e.g. SheetNumber)
    /// are resolved per sheet instance, so in the physical form. Callers name each form several ways.
    /// </summary>
    public enum CompilationType
    {
        ePhysical,
        eLogical,
        Project = ePhysical,
        Physical = ePhysical,
        Flat = ePhysical,
        Single = ePhysical,
        Sheet = ePhysical,
        Schematic = eLogical,
        Logical = eLogical,
        Multichannel = eLogical,
    }
}
