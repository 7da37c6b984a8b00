// Stand-in for the host's interop interface RT_SchDataModel.ISchDataVertices.
namespace RT_SchDataModel
{
    public interface ISchDataVertices
    {
        int Count();
        rt_basic.TLocation GetLocation(int index);
    }
}
