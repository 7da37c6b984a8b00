// Stand-in for the host's interop enum RT_PCB.T3DModelType.
namespace RT_PCB
{
    public enum T3DModelType
    {
        e3DModelType_Generic
    }
}
