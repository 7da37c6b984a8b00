// Stand-in for the host's interop enum RT_Workspace.TParameterKind.
namespace RT_Workspace
{
    public enum TParameterKind
    {
        eParameterKind_String,
        eParameterKind_Real,
        eParameterKind_Boolean,
        eParameterKind_Time
    }
}
