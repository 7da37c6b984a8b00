// Stand-in for the host's interop interface RT_Workspace.IVariantOption.
namespace RT_Workspace
{
    public interface IVariantOption
    {
    }
}
