// Stand-in for the host's interop interface RT_ClientServerInterface.IUndoRedoSupport.
namespace RT_ClientServerInterface
{
    public interface IUndoRedoSupport
    {
    }
}
