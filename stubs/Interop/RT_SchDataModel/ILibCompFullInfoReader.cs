// Stand-in for the host's interop interface RT_SchDataModel.ILibCompFullInfoReader.
namespace RT_SchDataModel
{
    public interface ILibCompFullInfoReader
    {
    }
}
