using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// The legacy X1 settings view: the X1 settings and the row picked in its tree.
    /// </summary>
    public class GerberX1SettingsLegacyViewModel : GerberX1SettingsViewModel
    {
        public GerberX1SettingsLegacyViewModel(GerberX1Settings model, IGerberSettingsRepository repository, IGerberSettingsViewModelFactory factory)
            : base(model, repository, factory)
        {
        }

        public object SelectedRow { get; set; }
    }
}
