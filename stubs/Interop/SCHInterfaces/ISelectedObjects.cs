// Stand-in for the host's interop interface SCHInterfaces.ISelectedObjects.
namespace SCHInterfaces
{
    public interface ISelectedObjects
    {
        void BeginUpdate();
        void Clear();
        void EndUpdate();
        int Count();
        IGraphicalObject At(int index);
        void Add(IGraphicalObject graphicalObject);
        void ForceSelectionChangedNotify();
        rt_basic.TLocation GetStateCentrePoint();
        bool Includes(IGraphicalObject graphicalObject);
    }
}
