/*
 * Supplies DataProviderBase with the footprint template kind, the footprint content type GUID for
 * vault queries, and a fixed footprint extension set from Consts that replaces the default
 * extension lookup.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Footprint templates.
    /// </summary>
    public class DataProviderFootprint : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsFootprint; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_Footprint; }
        }

        public override string ContentTypeGuid
        {
            get { return Consts.ContentTypeGuidFootprint; }
        }
    }
}
