// Stand-in for the host's interop interface Rt_SystemDesign.ISystemDesignServerDrawingDocument.
namespace Rt_SystemDesign
{
    public interface ISystemDesignServerDrawingDocument : RT_ClientServerInterface.IServerDocument
    {
        IDrawingDocument GetCurrentDocument();

        IDrawingPrimitive[] GetSelectedDrawingObjects();
    }
}
