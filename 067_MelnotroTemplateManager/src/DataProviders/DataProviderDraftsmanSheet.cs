/*
 * Supplies DataProviderBase with the Draftsman sheet template kind, the sheet content type GUID
 * for server listing, and the sheet extension set from Consts that is used to match local template
 * files.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Draftsman sheet templates.
    /// </summary>
    public class DataProviderDraftsmanSheet : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsDraftsmanSheet; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_DraftsmanSheet; }
        }

        public override string ContentTypeGuid
        {
            get { return Consts.ContentTypeGuidDraftsmanSheet; }
        }
    }
}
