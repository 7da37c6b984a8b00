// Stand-in for the host's Melnotro.ConstraintsManager.Abstractions.DataModel.IValidationResult: whether a validation found warnings or errors.
namespace Melnotro.ConstraintsManager.Abstractions.DataModel
{
    public interface IValidationResult
    {
        bool HasWarnings { get; }

        bool HasErrors { get; }
    }
}
