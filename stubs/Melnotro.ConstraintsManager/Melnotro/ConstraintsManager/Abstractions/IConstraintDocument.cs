// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IConstraintDocument: an open constraints document.
namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IConstraintDocument
    {
        string DocumentFileName { get; }

        string DocumentId { get; }
    }
}
