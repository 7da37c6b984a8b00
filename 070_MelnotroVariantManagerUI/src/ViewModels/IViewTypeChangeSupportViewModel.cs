/*
 * View models that implement this expose a single parameterless Activate call.
 */
namespace Melnotro.VariantManager.UI.ViewModels
{
    public interface IViewTypeChangeSupportViewModel
    {
        void Activate();
    }
}
