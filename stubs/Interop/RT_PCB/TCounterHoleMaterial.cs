// Stand-in for the host's interop enum RT_PCB.TCounterHoleMaterial.
namespace RT_PCB
{
    public enum TCounterHoleMaterial
    {
        eCounterHoleMaterial_Plated,
        eCounterHoleMaterial_NotPlated
    }
}
