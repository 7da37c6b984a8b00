// Stand-in for the host's interop interface RT_Workspace.IReuseBlocks.
namespace RT_Workspace
{
    public interface IReuseBlocks
    {
        int DM_GetReuseBlockCount();
        IReuseBlock DM_GetReuseBlockByIndex(int index);
    }
}
