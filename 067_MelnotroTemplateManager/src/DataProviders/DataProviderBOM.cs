/*
 * Supplies DataProviderBase with the settings for bill-of-materials templates: the template kind,
 * the content type GUID for vault lookups, and a fixed extension set from Consts that replaces the
 * default extension lookup.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Bill of materials templates.
    /// </summary>
    public class DataProviderBOM : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsBOM; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_BOM; }
        }

        public override string ContentTypeGuid
        {
            get { return Consts.ContentTypeGuidBOM; }
        }
    }
}
