/*
 * Declares four parameterless calls for PCB data objects: BeginModify, EndModify, CancelModify and
 * Invalidate.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbModifiable
    {
        void BeginModify();

        void EndModify();

        void CancelModify();

        void Invalidate();
    }
}
