// Stand-in for the host's interop enum RT_Workspace.TCompileMode.
namespace RT_Workspace
{
    public enum TCompileMode
    {
        eCompileMode_Specific
    }
}
