/*
 * Exposes a component composition service through one read-only property.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IExportCompositionService
    {
        IComponentCompositionService ComponentCompositionService { get; }
    }
}
