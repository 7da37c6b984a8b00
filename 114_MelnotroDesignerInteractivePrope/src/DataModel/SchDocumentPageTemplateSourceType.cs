/*
 * Three page template sources with fixed values, so Style is 0 and Vault is 2.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public enum SchDocumentPageTemplateSourceType
    {
        Style = 0,
        File = 1,
        Vault = 2
    }
}
