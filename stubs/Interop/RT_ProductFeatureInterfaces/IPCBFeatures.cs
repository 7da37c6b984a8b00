// Stand-in for the host's interop interface RT_ProductFeatureInterfaces.IPCBFeatures.
namespace RT_ProductFeatureInterfaces
{
    public interface IPCBFeatures
    {
        RT_ProductFeatures.Types.THealthCheckMonitor_Mode HealthCheckMonitor();
        bool QRCodes();
    }
}
