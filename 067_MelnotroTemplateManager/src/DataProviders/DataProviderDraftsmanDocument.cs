/*
 * Supplies DataProviderBase with the settings for Draftsman document templates: the template kind,
 * the content type GUID used to query the vault, and a fixed set of local file extensions from
 * Consts.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Draftsman document templates.
    /// </summary>
    public class DataProviderDraftsmanDocument : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsDraftsmanDocument; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_DraftsmanDocument; }
        }

        public override string ContentTypeGuid
        {
            get { return Consts.ContentTypeGuidDraftsmanDocument; }
        }
    }
}
