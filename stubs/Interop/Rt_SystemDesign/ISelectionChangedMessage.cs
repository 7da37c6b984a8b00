// Stand-in for the host's interop interface Rt_SystemDesign.ISelectionChangedMessage.
namespace Rt_SystemDesign
{
    public interface ISelectionChangedMessage : RT_ClientServerInterface.ITypedNotification
    {
        IDrawingPrimitive[] GetPrimitives();
    }
}
