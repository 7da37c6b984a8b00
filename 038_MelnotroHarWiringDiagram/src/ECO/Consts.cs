/*
 * String keys for the design item id, source library name, vault GUID and system design unique id
 * values. Keeping them as constants means every use shares one spelling.
 */
namespace Melnotro.Har.WiringDiagram.ECO
{
    public static class Consts
    {
        public const string ECODesignItemId = "DesignItemId";
        public const string ECOSourceLibraryName = "SourceLibraryName";
        public const string ECOVaultGUID = "VaultGUID";
        public const string ECOSystemDesignUniqueId = "SystemDesignUniqueId";
    }
}
