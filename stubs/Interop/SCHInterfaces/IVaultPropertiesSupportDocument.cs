// Stand-in for the host's interop interface SCHInterfaces.IVaultPropertiesSupportDocument.
namespace SCHInterfaces
{
    public interface IVaultPropertiesSupportDocument
    {
        string GetHRid();
    }
}
