/*
 * Lists whether an external object is unsupported, fully supported or read-only.
 */
namespace Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data
{
    public enum ExternalObjectSupportInfo
    {
        None,
        Full,
        ReadOnly
    }
}
