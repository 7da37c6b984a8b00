// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.IEditingService: edits of the constraints document (undoable transactions).
namespace Melnotro.ConstraintsManager.Abstractions
{
    public interface IEditingService
    {
    }
}
