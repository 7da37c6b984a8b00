// Stand-in for the host's interop interface SCHInterfaces.IFoundObjects.
namespace SCHInterfaces
{
    public interface IFoundObjects
    {
        void Next();
        bool EoF();
        Rt_Schematic.ISch_GraphicalObject GraphicalObject();
        string PhysicalDocumentName();
    }
}
