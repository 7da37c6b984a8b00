// Stand-in for the host's interop enum RT_PCB.TParameterAppurtenance.
namespace RT_PCB
{
    public enum TParameterAppurtenance
    {
        KIND2,
        NONE,
        eAppurtenance_Footprint,
        eAppurtenance_Library,
        eParameterAppurtenance_Footprint
    }
}
