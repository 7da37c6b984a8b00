/*
 * License tiers that ServerHelper derives from feature checks on the current vault.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.Enums
{
    public enum LicenseType
    {
        Professional,
        Enterprise,
        Nexus,
        Standard
    }
}
