// Stand-in for the host's interop interface RT_SchDataModel.ISchDataIteratorFilter (here beside Melnotro.Sch.Interfaces, as it takes 032's ISchDataObject).
namespace RT_SchDataModel
{
    public interface ISchDataIteratorFilter
    {
        bool ObjectPassFilter(ISchDataObject dataObject);
    }
}
