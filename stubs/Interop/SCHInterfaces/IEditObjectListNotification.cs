// Stand-in for the host's interop interface SCHInterfaces.IEditObjectListNotification: an assistant notification carrying a list of graphical objects.
namespace SCHInterfaces
{
    public interface IEditObjectListNotification : IAssistantNotification
    {
        int GetState_ObjectsCount();
        IGraphicalObject GetState_Object(int index);
    }
}
