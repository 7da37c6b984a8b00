// Stand-in for the host's interop interface RT_Workspace.IReuseBlock.
namespace RT_Workspace
{
    public interface IReuseBlock
    {
        string DM_BlockID();
        string DM_BlockItemGUID();
        string DM_BlockVaultGUID();
        string DM_BlockItemRevisionGUID();
    }
}
