// Stand-in for the host's interop interface RT_ClientServerInterface.IServerWindowKind.
namespace RT_ClientServerInterface
{
    public interface IServerWindowKind
    {
        string GetIconName();
        string GetWindowKindDescription();
        bool IsOfWindowKindClass(string windowKindClass);
    }
}
