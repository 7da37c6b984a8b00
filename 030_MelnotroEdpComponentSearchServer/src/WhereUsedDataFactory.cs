/*
 * Maps an effective revision's content-type GUID to a where-used category and builds the matching
 * entry class. Of the two project GUIDs, one gets the template entry, which has no preview, and
 * the other a full project entry. The component GUID gets an entry that looks up its life-cycle
 * state. Every other GUID, including the model types, becomes a plain base entry.
 */
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Edp.Search.Common.AFS;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedDataFactory
    {
        public IWhereUsedData CreateWhereUsedData(VaultClient vaultClient, ProjectsClient projectsClient, IAfsComponentService afsComponentService, VaultItemRevision effectiveRevision, int timesUsed)
        {
            var contentType = GetContentType(effectiveRevision.ContentTypeGUID);

            if (contentType == WhereUsedContentType.PcbProject)
            {
                // The GUID tested here is the second of the two mapped to PcbProject below, so
                // this choice must stay in step with that switch.
                return effectiveRevision.ContentTypeGUID == "FC1A77C8-015E-41BE-8C61-DDB93FE93299" ? new WhereUsedProjectTemplateData(vaultClient, effectiveRevision, timesUsed, contentType) : new WhereUsedProjectData(vaultClient, projectsClient, effectiveRevision, timesUsed, contentType);
            }

            if (contentType == WhereUsedContentType.Component)
            {
                return new WhereUsedComponentData(vaultClient, afsComponentService, effectiveRevision, timesUsed, contentType);
            }

            return new WhereUsedData(vaultClient, effectiveRevision, timesUsed, contentType);
        }

        private WhereUsedContentType GetContentType(string contentTypeGUID)
        {
            switch (contentTypeGUID)
            {
                case "16C6919C-C9B4-49F1-B756-7133C0A6963D":
                case "FC1A77C8-015E-41BE-8C61-DDB93FE93299":
                    return WhereUsedContentType.PcbProject;
                case "CB55DA5A-E317-11DF-B822-12313F0024A2":
                case "864DA83E-1A67-4025-B131-2693EB12AAC6":
                    return WhereUsedContentType.CompModel;
                case "CB3C11C4-E317-11DF-B822-12313F0024A2":
                    return WhereUsedContentType.Component;
                // Unknown GUIDs map to Undefined rather than throwing, so every revision still
                // gets an entry.
                default:
                    return WhereUsedContentType.Undefined;
            }
        }
    }
}
