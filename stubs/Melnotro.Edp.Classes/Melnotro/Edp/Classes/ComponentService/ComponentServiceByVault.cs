// Stand-in for the host's Melnotro.Edp.Classes.ComponentService.ComponentServiceByVault: the models of a vault revision; the stand-in host's vaults hold no models.
using Melnotro.Edp.Interfaces.ComponentService.Data;
using Rt_EDMS;

namespace Melnotro.Edp.Classes.ComponentService
{
    public class ComponentServiceByVault
    {
        public ComponentDetails GetDetailsForFootPrintRevision(string vaultGuid, IULB_ItemRevision footprintRevision) => new ComponentDetails();
    }
}
