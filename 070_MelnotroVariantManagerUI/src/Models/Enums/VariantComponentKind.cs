/*
 * Tells a single component from a group, and icon templates are chosen by it.
 */
namespace Melnotro.VariantManager.UI.Models.Enums
{
    public enum VariantComponentKind
    {
        Component,
        Group
    }
}
