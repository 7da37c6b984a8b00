// Stand-in for the host's interop enum RT_PCB.TIterationMethod.
namespace RT_PCB
{
    public enum TIterationMethod
    {
        eProcessAll
    }
}
