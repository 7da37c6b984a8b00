/*
 * Exposes the provider's AFS servers as workspace connection view models, built on the first read
 * of WorkspaceConnections and cached afterwards.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
	using Melnotro.Controls.Wpf;
	using Melnotro.ProjectDialogs.Interfaces;
	using System.Collections.Generic;

	public class ServersViewModel : NotifyPropertyChangedBase
	{
		private WorkspaceConnectionViewModel[] workspaceConnections;

		private readonly IActiveConnectionProvider connectionProvider;
		private readonly IRcsMenuManager menuManager;
		private readonly IMainDialogService dialogService;

		public ServersViewModel(IActiveConnectionProvider connectionProvider, IRcsMenuManager menuManager, IMainDialogService dialogService)
		{
			this.connectionProvider = connectionProvider;
			this.menuManager = menuManager;
			this.dialogService = dialogService;
		}

		public WorkspaceConnectionViewModel[] WorkspaceConnections => this.workspaceConnections ??= this.GetWorkspaceConnectionViewModels();

		/// <summary>
		/// Wraps each server in the same view model type used for workspaces, keeping the
		/// provider's order; an empty result gives an empty array, which is cached too since it
		/// isn't null.
		/// </summary>
		private WorkspaceConnectionViewModel[] GetWorkspaceConnectionViewModels()
		{
			var connectionViewModels = new List<WorkspaceConnectionViewModel>();
			foreach (var workspace in this.connectionProvider.GetAfsServers())
			{
				connectionViewModels.Add(new WorkspaceConnectionViewModel(workspace, this.connectionProvider));
			}

			return connectionViewModels.ToArray();
		}
	}
}
