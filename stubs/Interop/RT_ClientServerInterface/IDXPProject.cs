// Stand-in for the host's interop interface RT_ClientServerInterface.IDXPProject.
namespace RT_ClientServerInterface
{
    public interface IDXPProject
    {
    }
}
