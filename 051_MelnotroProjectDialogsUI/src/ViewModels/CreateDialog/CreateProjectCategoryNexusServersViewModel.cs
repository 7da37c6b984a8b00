/*
 * Represents the servers category of the create-project dialog. Like the Melnotro 365 category, it
 * shows a pane view model and appears only while no connection is active.
 */
using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.ProjectDialogs.Interfaces.Enums;
using Melnotro.ProjectDialogs.UI.ViewModels.Common;

namespace Melnotro.ProjectDialogs.UI.ViewModels.CreateDialog
{
    public class CreateProjectCategoryNexusServersViewModel : CategoryBaseViewModel
    {
        private readonly IActiveConnectionProvider connectionProvider;

        public CreateProjectCategoryNexusServersViewModel(IActiveConnectionProvider connectionProvider, ServersViewModel serversViewModel)
        {
            this.connectionProvider = connectionProvider;
            MainPaneContent = serversViewModel;
        }

        public override string Name => "Servers";
        public override ProjectCategoryType CategoryType => ProjectCategoryType.Connection;
        /// <summary>
        /// Evaluated on each read, so the category hides as soon as a connection exists.
        /// </summary>
        public override bool IsShown => !connectionProvider.IsConnected;
        public ServersViewModel MainPaneContent { get; }
        public override LocationType Location => LocationType.NexusServer;
    }
}
