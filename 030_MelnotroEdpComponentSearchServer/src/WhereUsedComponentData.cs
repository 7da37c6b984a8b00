/*
 * Where-used entry for a component. Its display name joins the effective revision's HRID and
 * comment. The life-cycle state's HRID and color come from one lookup through the component
 * service, made in the constructor and kept for the object's lifetime.
 */
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Edp.Search.Common.AFS;
using Melnotro.Edp.Search.Common.Interfaces.Dto.Component;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedComponentData : WhereUsedData, IWhereUsedComponentData
    {
        private readonly IAfsComponentService _afsComponentService;
        private readonly LifeCycleInfoDto _info;

        public override string Name => $"{EffectiveRevision.HRID} {EffectiveRevision.Comment}";

        public string LifeCycleStateHrid => _info.Hrid;
        public uint LifeCycleStateColor => _info.Color;

        public WhereUsedComponentData(VaultClient vaultClient, IAfsComponentService afsComponentService, VaultItemRevision effectiveRevision, int timesUsed, WhereUsedContentType contentType)
            : base(vaultClient, effectiveRevision, timesUsed, contentType)
        {
            _afsComponentService = afsComponentService;

            // Done once here, so LifeCycleStateHrid and LifeCycleStateColor read the stored result
            // without further service calls. An exception from this lookup surfaces from the
            // constructor, and so from the factory.
            _info = _afsComponentService.GetLifeCycleInfo(vaultClient, effectiveRevision.LifeCycleStateGUID);
        }
    }
}
