/*
 * Where-used entry for a project template: it keeps the base name and release date but never
 * offers a preview.
 */
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedProjectTemplateData : WhereUsedData
    {
        public WhereUsedProjectTemplateData(VaultClient vaultClient, VaultItemRevision effectiveRevision, int timesUsed, WhereUsedContentType contentType)
        : base(vaultClient, effectiveRevision, timesUsed, contentType)
        {
        }

        protected override WhereUsedPreview DoGetWhereUsedPreview()
        {
            // Reported as a failure with an empty message, without any vault or project call.
            return new WhereUsedPreview { Success = false, ErrorMessage = "" };
        }
    }
}
