/*
 * Supplies the database-backed library category for the dialog: resource strings for its texts, a
 * wiki link for Learn More, LocationType.Database, a fixed feature comparison list and three
 * creatable library kinds. The base class calls the two overrides lazily, so their contents are
 * built the first time the view reads the feature list or the items.
 */
using Melnotro.Controls.Wpf;
using Melnotro.WSM.Dialogs.LibraryDialog.Enums;
using Melnotro.WSM.Dialogs.LibraryDialog.Helpers;
using Melnotro.WSM.Dialogs.LibraryDialog.Interfaces;

namespace Melnotro.WSM.Dialogs.LibraryDialog.ViewModels
{
    public class DatabaseLibraryViewModel : BaseFileBasedLibraryViewModel
    {
        public override string Title => Properties.Resources.DatabaseLibrary_Title;
        public override string Name => Properties.Resources.DatabaseLibrary_Header;
        public override string Description => Properties.Resources.DatabaseLibrary_Description;
        public override string LearnMore => CommonHelper.GetProductInfoUrl("WikiDatabaseLibrary", "");
        public override LocationType LocationType => LocationType.Database;

        /// <summary>
        /// Adds ten entries in display order, and only the first three are passed true for enabled
        /// while the other seven are passed false.
        /// </summary>
        protected override void CreateLibraryFeatureList()
        {
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_CentralizedLibraryStorage, true));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_ModelReuse, true));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_SecuredVersionControl, true));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_LifecycleManagement, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_HistoryWithComparisonOfVersions, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_WhereUsed, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_ComponentTemplates, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_SupplyChainIntelligence, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_AdvancedParametricSearch, false));
            LibraryFeatureList.Add(new LibraryFeature(Properties.Resources.ServerFeatureText_A365_LibraryHealthDashboard, false));
        }

        /// <summary>
        /// Each item pairs a display name and description with the document kind string that
        /// Command sends when the item is selected, and the first entry, the database library,
        /// becomes the default selection.
        /// </summary>
        protected override void CreateItems()
        {
            var items = new ObservableCollectionEx<ILibraryItem>
            {
                new LibraryItem(Properties.Resources.Type_DatabaseLibrary, Properties.Resources.Type_DatabaseLibrary_Description,
                    "DATABASELIB", LibraryItemType.DatabaseLibrary),
                new LibraryItem(Properties.Resources.Type_SVNDatabaseLibrary, Properties.Resources.Type_SVNDatabaseLibrary_Description,
                    "SVNDATABASELIB", LibraryItemType.SVNDatabaseLibrary),
                new LibraryItem(Properties.Resources.Type_DatabaseLinkFile, Properties.Resources.Type_DatabaseLinkFile_Description,
                    "DATABASELINK", LibraryItemType.DatabaseLinkFile)
            };
            // The base Items getter relies on this backing collection being assigned before it
            // picks the first item.
            ItemsInternal = items;
        }
    }
}
