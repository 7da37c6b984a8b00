// Stand-in for the host's interop interface RT_SchDataModel.ISchDataLibraryIterator.
namespace RT_SchDataModel
{
    public interface ISchDataLibraryIterator : RT_SchBase.ISchDataIterator
    {
    }
}
