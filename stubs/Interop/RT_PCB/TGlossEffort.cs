// Stand-in for the host's interop enum RT_PCB.TGlossEffort.
namespace RT_PCB
{
    public enum TGlossEffort
    {
        eGlossEffort_NoGloss,
        eGlossEffort_Weak,
        eGlossEffort_Strong,
        eGlossEffort_None
    }
}
