// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.ConclusionKind: the severity of a validation conclusion.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public enum ConclusionKind
    {
        Note,
        Warning,
        Error
    }
}
