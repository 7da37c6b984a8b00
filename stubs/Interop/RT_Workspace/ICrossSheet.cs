// Stand-in for the host's interop interface RT_Workspace.ICrossSheet.
namespace RT_Workspace
{
    public interface ICrossSheet : INetItem
    {
        string DM_CrossSheetText();
    }
}
