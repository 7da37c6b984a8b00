// Stand-in for the host's interop enum SCHInterfaces.TConnectionNodeType.
namespace SCHInterfaces
{
    public enum TConnectionNodeType
    {
        ECNT_POINT,
        ECNT_METHOD_1,
        ECNT_METHOD_2,
        eConnectionNodeType_None
    }
}
