/*
 * Backs the Gerber settings dialog. It hands the model, repository and view model factory to the
 * shared base settings view model and tracks which settings block is the active mode. Both the
 * starting mode and later switches pick a block from SettingsBlocks by comparing its Name with a
 * string.
 */
using System.Linq;
using System.Windows.Input;
using RT_PCB;
using Melnotro.Common;
using Melnotro.Common.Dialogs.FabricationDialog.Infrastructure;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Common.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    public class GerberDialogSettingsViewModel : BaseSettingsViewModel<GerberDialogSettings, IGerberSettingsRepository>
    {
        private IConfigurableSectionBlockViewModel selectedMode;

        private RelayCommand<string> selectModeCommand;

        public GerberDialogSettingsViewModel(GerberDialogSettings model, IGerberSettingsRepository repository, IGerberSettingsViewModelFactory factory)
            : base(model, repository, factory)
        {
            // Picks the block whose Name equals the repository's Gerber version converted to text.
            // If no block matches, FirstOrDefault leaves SelectedMode null. This relies on
            // SettingsBlocks being usable once the base constructor, which runs first, has
            // finished.
            SelectedMode = SettingsBlocks.FirstOrDefault(b => b.Name == Repository.GetGerberVersion().ToString());
        }

        /// <summary>
        /// Selected configuration version.
        /// </summary>
        public IConfigurableSectionBlockViewModel SelectedMode
        {
            get { return selectedMode; }
            set { Set(ref selectedMode, value); }
        }

        /// <summary>
        /// Created on first read and reused afterwards. The command parameter is a block name, and
        /// a name with no matching block sets SelectedMode to null rather than keeping the previous
        /// mode.
        /// </summary>
        public ICommand SelectModeCommand => selectModeCommand ?? (selectModeCommand = new RelayCommand<string>(parameter => { SelectedMode = SettingsBlocks.FirstOrDefault(sb => sb.Name == parameter); }));
    }
}
