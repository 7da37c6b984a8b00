/*
 * Defines a COM notification interface, callable through IUnknown, that adds a state code and a
 * graphical object to two inherited notification interfaces.
 */
using System.Runtime.InteropServices;
namespace SCHInterfaces
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("AEA03360-90FA-492D-A252-021F8C081D61")]
    public interface IPolylineCutterNotification : IEditObjectNotification, IAssistantNotification
    {
        int GetState_Code();

        /// <summary>
        /// Across COM, the result is marshaled as an interface pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IGraphicalObject GetState_GraphicalObject();

        void DoNotUse_GetState_Document_0();
    }
}
