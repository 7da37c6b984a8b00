/*
 * Shared view model contract with one Initialize call that takes untyped options, null by default.
 */
namespace Melnotro.VariantManager.UI.Infrastructure.ViewModels
{
    public interface IViewModel
    {
        void Initialize(object options = null);
    }
}
