/*
 * Receives notifications with component, variant and part arguments, each defaulting to null.
 */
namespace Melnotro.VariantManager.UI.ViewModels.Variants
{
    public interface IIntegrationSource
    {
        void Notify(object component = null, object variant = null, object part = null);
    }
}
