// Stand-in for the host's Melnotro.Sch.Interfaces.Design.SchematicDataState: how far a schematic sheet is loaded.
// Callers name the same state in several ways; those names share one value.
namespace Melnotro.Sch.Interfaces.Design
{
    public enum SchematicDataState
    {
        Reduced,
        Complete,
        CompleteWithShallowCopy,
        DeepCopy,
        BackgroundLoaded,
        ChangedExternally,
        Closed,
        eBasic = Reduced,
        InProject = Reduced,
        Loaded = Reduced,
        eFull = Complete,
        Fully = Complete,
        Open = Complete,
        Opened = Complete,
        eClosed = Closed
    }
}
