/*
 * Names the two content views, variants and groups; content view models expose it as their Id.
 */
namespace Melnotro.VariantManager.UI.Models.Enums
{
    public enum ViewMode
    {
        Variants,
        Groups
    }
}
