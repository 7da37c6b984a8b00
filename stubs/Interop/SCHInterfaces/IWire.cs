// Stand-in for the host's interop interface SCHInterfaces.IWire.
namespace SCHInterfaces
{
    public interface IWire : IBasicPolyline
    {
        ICrossOversArray GetState_CrossOversArray();
        bool GetState_CompilationMaskedSegment(int index);
        void SetState_CompilationMaskedSegment(int index, bool value);
        bool GetState_AutoWire();
        void SetState_AutoWire(bool value);
        void SynchronizeLocationCountToInner();
        bool GetState_EditingEndPoint();
        void ClearAllVertices();
        void SetState_Location(rt_basic.TLocation value);
    }
}
