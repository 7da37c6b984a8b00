// Stand-in for the host's interop interface RT_Workspace.IReferenceObject.
namespace RT_Workspace
{
    public interface IReferenceObject
    {
        string SchHandle();
    }
}
