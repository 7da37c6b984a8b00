// Stand-in for the host's interop interface RT_SchDataModel.ILibCompInfoReader.
namespace RT_SchDataModel
{
    public interface ILibCompInfoReader
    {
    }
}
