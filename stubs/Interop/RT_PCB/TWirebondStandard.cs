// Stand-in for the host's interop enum RT_PCB.TWirebondStandard.
namespace RT_PCB
{
    public enum TWirebondStandard
    {
        eWirebondStandardJEDEC
    }
}
