// Stand-in for the host's interop interface SCHInterfaces.IWire.
namespace SCHInterfaces
{
    public interface IWire : IBasicPolyline
    {
        ICrossOversArray GetState_CrossOversArray();
        bool GetState_CompilationMaskedSegment(int index);
        bool GetState_AutoWire();
        bool GetState_EditingEndPoint();
    }
}
