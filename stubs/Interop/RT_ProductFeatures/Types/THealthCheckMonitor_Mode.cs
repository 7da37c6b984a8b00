// Stand-in for the host's interop enum RT_ProductFeatures.Types.THealthCheckMonitor_Mode.
namespace RT_ProductFeatures.Types
{
    public enum THealthCheckMonitor_Mode
    {
        admHEALTHCHECKMONITOR_NONE,
        eHealthCheckMonitor_Inactive,
        eHealthCheckMonitor_Mature
    }
}
