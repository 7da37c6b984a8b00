// Stand-in for the host's interop interface Rt_SystemDesign.IDrawingPrimitiveChangedMessage.
namespace Rt_SystemDesign
{
    public interface IDrawingPrimitiveChangedMessage : RT_ClientServerInterface.ITypedNotification
    {
    }
}
