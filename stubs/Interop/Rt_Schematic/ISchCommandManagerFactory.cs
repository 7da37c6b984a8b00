// Stand-in for the host's interop interface Rt_Schematic.ISchCommandManagerFactory.
namespace Rt_Schematic
{
    public interface ISchCommandManagerFactory
    {
        ISchCommandManager GetCommandManager(string argProjectPath, string argDocumentPath);
        object GetDragGroup();
        object GetDragDropTarget(object argDocument, object argPainter);
    }
}
