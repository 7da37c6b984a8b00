// Stand-in for the host's interop interface RT_SchDataModel.IFoundObjects.
namespace RT_SchDataModel
{
    public interface IFoundObjects
    {
        void Next();
        bool EoF();
        Rt_Schematic.ISch_GraphicalObject GraphicalObject();
        string PhysicalDocumentName();
    }
}
