// Stand-in for the host's interop enum RT_PCB.TDielectricType.
namespace RT_PCB
{
    public enum TDielectricType
    {
        eNoDielectric
    }
}
