// Stand-in for the host's interop interface SCHInterfaces.ISchDocument.
namespace SCHInterfaces
{
    public interface ISchDocument
    {
        ISelectedObjects GetState_SelectedObjects();
    }
}
