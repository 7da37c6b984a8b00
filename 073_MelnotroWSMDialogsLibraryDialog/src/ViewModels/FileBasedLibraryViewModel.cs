/*
 * Supplies the local file-based library category: resource texts, a wiki Learn More link,
 * LocationType.Local, a ten-entry feature list and four creatable library kinds. Its two overrides
 * fill the lists that the base class builds lazily, so each runs at most once, on the first read
 * of the features or the items.
 */
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class FileBasedLibraryViewModel : BaseFileBasedLibraryViewModel
    {
        public override string Title => Properties.Resources.FileBasedLibrary_Title;
        public override string Name => Properties.Resources.FileBasedLibrary_Header;
        public override string Description => Properties.Resources.FileBasedLibrary_Description;
        public override string LearnMore => CommonHelper.GetProductInfoUrl("WikiFileBasedLibrary", "");
        public override LocationType LocationType => LocationType.Local;
        /// <summary>
        /// Only the first feature is passed true and the other nine are passed false, which gives
        /// the dialog a row-by-row comparison with the database category's list.
        /// </summary>
        protected override void CreateLibraryFeatureList()
        {
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_BasicAndPortableLibrary, true));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_ModelReuse, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_CentralizedLibraryStorage, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_LifecycleManagement, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_VersionControlWithHistory, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_WhereUsed, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_ComponentTemplates, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_SupplyChainIntelligence, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_AdvancedParametricSearch, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_A365_LibraryHealthDashboard, false));
        }
        /// <summary>
        /// Four items in display order, so the integrated library comes first and becomes the
        /// default selection. The document kind strings, such as "SCHLIB" for the schematic
        /// library, are what the base Command passes to ModuleCommandSender.CreateLibrary.
        /// </summary>
        protected override void CreateItems()
        {
            var items = new ObservableCollectionEx<ILibraryItem>
            {
                new LibraryItem(Properties.Resources.Type_IntegratedLibrary, Properties.Resources.Type_IntegratedLibrary_Description,
                    "INTEGRATEDLIBRARY", LibraryItemType.IntegratedLibrary),
                new LibraryItem(Properties.Resources.Type_SchematicLibrary, Properties.Resources.Type_SchematicLibrary_Description,
                    "SCHLIB", LibraryItemType.SchematicLibrary),
                new LibraryItem(Properties.Resources.Type_PCBLibrary, Properties.Resources.Type_PCBLibrary_Description,
                    "DefaultPcbLib", LibraryItemType.PCBLibrary),
                new LibraryItem(Properties.Resources.Type_PadViaLibrary, Properties.Resources.Type_PadViaLibrary_Description,
                    "PVLIB", LibraryItemType.PadViaLibrary),
            };
            // The base Items getter reads ItemsInternal right after this call, so without this
            // assignment it would have nothing to select from.
            ItemsInternal = items;
        }
    }
}
