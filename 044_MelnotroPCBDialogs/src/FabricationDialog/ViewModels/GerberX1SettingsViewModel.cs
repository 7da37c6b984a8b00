/*
 * View model for the Gerber X1 setup; the mirror layers button is shown, so the layer tree gets a
 * mirror column.
 */
using System.Windows;
using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.Properties;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public class GerberX1SettingsViewModel : GerberSettingsViewModelBase<GerberX1Settings>
    {
        public GerberX1SettingsViewModel(GerberX1Settings model, IGerberSettingsRepository repository, IGerberSettingsViewModelFactory factory)
            : base(model, repository, factory)
        {
            Title = Resource.FabricationDialog_GerberTitle;
            // Must come before OutputFormat is set, because setting the format builds the tree and
            // RePopulateTreeViewData reads this visibility to decide on the mirror column.
            MirrorLayersButtonVisibility = Visibility.Visible;
            // Setting the format builds the layer tree.
            OutputFormat = Repository.GetOutputFormat();
        }

        protected override void RePopulateTreeViewData()
        {
            var addMirrorColumn = MirrorLayersButtonVisibility == Visibility.Visible;
            // Passes itself as the callback, so the helper can later rebuild both the columns and
            // the data.
            TreeViewColumnData = TreeListDataHelper.PopulateTreeViewControlColumns(Repository, addMirrorColumn, RePopulateTreeViewData);
            TreeViewData = TreeListDataHelper.PopulateTreeViewControlCategoryData(addMirrorColumn, Repository);
        }
    }
}
