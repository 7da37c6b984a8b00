/*
 * Explicit values of 0, 1 and 2 make Empty the default value of this enum.
 */
namespace Melnotro.Designer.InteractiveProperties.Common.Views.Vault
{
    public enum ItemRevisionResult
    {
        Empty = 0,
        SingleItemRevision = 1,
        MultipleItemRevision = 2,
    }
}
