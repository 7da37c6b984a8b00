/*
 * Supplies DataProviderBase with the layer stack template kind, its content type GUID for vault
 * queries, and a fixed layer stack extension set from Consts that is used for local files.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Layer stack templates.
    /// </summary>
    public class DataProviderLayerStack : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsLayerStack; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_LayerStack; }
        }

        public override string ContentTypeGuid
        {
            get { return Consts.ContentTypeGuidLayerStack; }
        }
    }
}
