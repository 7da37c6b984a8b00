/*
 * Where-used entry for a project, identified by the revision's item GUID, that takes its preview
 * and date from the projects client instead of the vault. The name prefers the revision comment.
 * The preview is the work-in-progress preview file, with the project GUID placed in Url. The date
 * is the project's last-modified time. Both server calls turn any exception into a fallback
 * result.
 */
using System;
using Melnotro.Edp.ComponentSearch.Interfaces.WhereUsed;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.Edp.ComponentSearch.ServerWrapper.WhereUsed
{
    public class WhereUsedProjectData : WhereUsedData
    {
        private ProjectsClient projectsClient;

        private string ProjectGuid => EffectiveRevision.ItemGUID;

        public WhereUsedProjectData(VaultClient vaultClient, ProjectsClient projectsClient, VaultItemRevision effectiveRevision, int timesUsed, WhereUsedContentType contentType)
            : base(vaultClient, effectiveRevision, timesUsed, contentType)
        {
            this.projectsClient = projectsClient;
        }

        public override string Name
        {
            get
            {
                var result = EffectiveRevision.Comment;
                // An empty comment, or this specific fixed value, falls back to the base class
                // name, the item HRID.
                if (string.IsNullOrEmpty(result) || result == "NameC623975962814A5FAAD7FA1CD85DA0DB")
                {
                    result = base.Name;
                }

                return result;
            }
        }

        protected override WhereUsedPreview DoGetWhereUsedPreview()
        {
            try
            {
                var preview = projectsClient.GetWIPPreviewFile(ProjectGuid, "");
                return new WhereUsedPreview { Success = true, Url = ProjectGuid, Data = preview.Data };
            }
            catch (Exception e)
            {
                return new WhereUsedPreview { Success = false, ErrorMessage = e.Message };
            }
        }

        protected override DateTime DoGetReleaseTime()
        {
            try
            {
                var project = projectsClient.GetProjectByGuid(ProjectGuid);
                return project.LastModifiedAt;
            }
            catch (Exception)
            {
                // Any failure reports DateTime.MinValue, so reading ReleaseDate never throws.
                return DateTime.MinValue;
            }
        }
    }
}
