// Stand-in for the host's interop enum RT_PCB.TParameterAppurtenance.
namespace RT_PCB
{
    public enum TParameterAppurtenance
    {
        KIND2,
        NONE,
        eAppurtenance_Library = 3,
        // The footprint's own parameters: the ones 112's component data object lists after its own.
        eAppurtenance_Footprint = KIND2,
        eParameterAppurtenance_Footprint = KIND2
    }
}
