// Stand-in for the host's Melnotro.ConstraintsManager.Validation.Interfaces.IValidationConclusionOutputer: where validation writes its findings.
namespace Melnotro.ConstraintsManager.Validation.Interfaces
{
    public interface IValidationConclusionOutputer
    {
        void BeginUpdate();

        void EndUpdate();

        void Clear();

        void ClearMessagesOfClass(ValidationKind validationKind);

        void Output(IValidationConclusion conclusion);
    }
}
