// Stand-in for the host's interop interface RT_Workspace.IDDMObserver.
namespace RT_Workspace
{
    public interface IDDMObserver
    {
        void Compiled(string projectPath, IDocument flattenedDocument);
        void BeginUpdate(string projectPath);
        void ObjectRemoved(System.IntPtr objectAddress);
        void ObjectUpdated(IDMObject dmObject);
        void ObjectAdded(IDMObject dmObject);
        void EndUpdate();
    }
}
