// Stand-in for the shared search contract Melnotro.Edp.Search.Common.AFS.IAfsComponentService.
using Melnotro.Edp.Search.Common.Interfaces.Dto.Component;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.Search.Common.AFS
{
    public interface IAfsComponentService
    {
        LifeCycleInfoDto GetLifeCycleInfo(VaultClient vaultClient, string lifeCycleStateGuid);
    }
}
