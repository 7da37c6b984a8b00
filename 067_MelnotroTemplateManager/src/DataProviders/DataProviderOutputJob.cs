/*
 * Declares the output job provider as a set of fixed values: its kind, its template file
 * extensions and its content type GUID. The provider builds its server list from output job
 * configuration items, and it invalidates its server cache by dropping that same configuration
 * item list, so the next fill reads fresh items.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    /// <summary>
    /// Output job templates, listed from the server's output job configuration items.
    /// </summary>
    public class DataProviderOutputJob : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsOutputJob; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_OutputJob; }
        }

        public override string ContentTypeGuid
        {
            get { return "DBFEA7B9-79E6-49F3-9107-9C259A6B26DE"; }
        }

        protected override void FillServerTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            // The kind passed here matches Kind, so the entries listed carry the output job kind.
            FillServerTemplateListFromConfiguration(Rt_EDMS.TConfigItemType.CFG_ItemOutputJob, RT_Workspace.TTemplateKind.TD_OutputJob, forceRefresh, list);
        }

        protected override void InvalidateServerCache()
        {
            InvalidateServerConfigurationItemList(Rt_EDMS.TConfigItemType.CFG_ItemOutputJob);
        }
    }
}
