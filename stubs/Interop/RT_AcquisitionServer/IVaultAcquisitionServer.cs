// Stand-in for the host's interop interface RT_AcquisitionServer.IVaultAcquisitionServer.
namespace RT_AcquisitionServer
{
    public interface IVaultAcquisitionServer
    {
    }
}
