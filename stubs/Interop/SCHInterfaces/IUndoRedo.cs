// Stand-in for the host's interop interface SCHInterfaces.IUndoRedo: a document's undo and redo stack.
namespace SCHInterfaces
{
    public interface IUndoRedo
    {
        void DoRedo();
        void DoUndo();
        bool RedoIsEmpty();
        bool UndoIsEmpty();
    }
}
