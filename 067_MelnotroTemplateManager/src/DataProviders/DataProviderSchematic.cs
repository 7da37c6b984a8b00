/*
 * Declares the schematic provider as fixed values for its kind, its template file extensions and
 * its content type GUID. Its server list comes from schematic configuration items, and
 * invalidating its server cache drops that same configuration item list, so the next fill reads
 * fresh items.
 */
using Melnotro.TemplateManager.Common;

namespace Melnotro.TemplateManager.DataProviders
{
    public class DataProviderSchematic : DataProviderBase
    {
        protected override string[] FileTemplateExtensions
        {
            get { return Consts.FileTemplateExtensionsSchematic; }
        }

        public override RT_Workspace.TTemplateKind Kind
        {
            get { return RT_Workspace.TTemplateKind.TD_Schematic; }
        }

        public override string ContentTypeGuid
        {
            get { return "864DA83E-1A67-4025-B131-2693EB12AAC6"; }
        }

        protected override void FillServerTemplateList(bool forceRefresh, RT_CommonInterfaces.IInterfaces list)
        {
            // The kind passed here matches Kind, so every listed entry carries the schematic kind.
            FillServerTemplateListFromConfiguration(Rt_EDMS.TConfigItemType.CFG_ItemSchematic, RT_Workspace.TTemplateKind.TD_Schematic, forceRefresh, list);
        }

        protected override void InvalidateServerCache()
        {
            InvalidateServerConfigurationItemList(Rt_EDMS.TConfigItemType.CFG_ItemSchematic);
        }
    }
}
