// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingDocument.
namespace Rt_SystemDesign
{
    public interface IDrawingDocument
    {
        RT_ClientServerInterface.IServerDocument GetServerDocument();
    }
}
