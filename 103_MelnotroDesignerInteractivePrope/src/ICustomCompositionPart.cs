/*
 * A part that composes itself into a given composition service.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface ICustomCompositionPart
    {
        void ComposeInto(IComponentCompositionService service);
    }
}
