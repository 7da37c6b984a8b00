// Stand-in for the host's interop interface RT_Workspace.IViolation: a compiler message of a project.
namespace RT_Workspace
{
    public interface IViolation
    {
        TErrorLevel DM_ErrorLevel();
        string DM_LongDescriptorString();
    }
}
