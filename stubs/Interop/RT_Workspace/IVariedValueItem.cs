// Stand-in for the host's interop interface RT_Workspace.IVariedValueItem.
namespace RT_Workspace
{
    public interface IVariedValueItem
    {
        string DM_VariedValue();
        string DM_VariantName();
    }
}
