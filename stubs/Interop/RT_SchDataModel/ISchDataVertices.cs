// Stand-in for the host's interop interface RT_SchDataModel.ISchDataVertices.
namespace RT_SchDataModel
{
    public interface ISchDataVertices
    {
        int Count();
        rt_basic.TLocation GetLocation(int index);
        void SetLocation(int index, rt_basic.TLocation location);
        void SetCount(int count);
        void Add(rt_basic.TLocation location);
        void Insert(int index, rt_basic.TLocation location);
        void Remove(int index);
        void Clear();
        void Assign(ISchDataVertices source);
    }
}
