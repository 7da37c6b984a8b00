/*
 * Represents the Melnotro 365 category of the create-project dialog. It shows a
 * Melnotro365ViewModel as its main pane, and only while no connection is active.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectCategoryMelnotro365ViewModel : CategoryBaseViewModel
    {
        private readonly IActiveConnectionProvider connectionProvider;

        public CreateProjectCategoryMelnotro365ViewModel(IActiveConnectionProvider connectionProvider, Melnotro365ViewModel melnotro365ViewModel)
        {
            this.connectionProvider = connectionProvider;
            MainPaneContent = melnotro365ViewModel;
            // Gives the pane's learn-more action the create-project parameters.
            MainPaneContent.LearnMoreParams = "workspace?create-project";
        }

        public override string Name => "Melnotro 365";
        public override ProjectCategoryType CategoryType => ProjectCategoryType.Connection;
        /// <summary>
        /// Read from the provider on every access, so the category follows connection changes.
        /// </summary>
        public override bool IsShown => !connectionProvider.IsConnected;
        public Melnotro365ViewModel MainPaneContent { get; }

        public override LocationType Location => LocationType.Melnotro365;
    }
}
