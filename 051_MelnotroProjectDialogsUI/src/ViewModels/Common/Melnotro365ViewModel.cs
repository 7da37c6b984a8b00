/*
 * Drives the online-workspace panel of a dialog: State is worked out on each read from the
 * connection provider's login, workspace and connection status, and provider events re-raise State
 * or IsLoggedIn so bindings refresh. Commands pass sign-in, sign-up and workspace creation to the
 * provider, and creation also closes the dialog. The learn-more command opens a help page with a
 * base and query taken from its parameter. Workspace view models are built on first read and
 * cached, so later provider changes don't rebuild them.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.Common
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Input;

	using Melnotro.Controls.Wpf;
	using Melnotro.ProjectDialogs.Interfaces;
	using Melnotro.ProjectDialogs.Interfaces.Dto;

	public class Melnotro365ViewModel : DialogViewModelBase
	{
		protected readonly IMainDialogService DialogService;
		protected readonly IActiveConnectionProvider ConnectionProvider;
		protected readonly IProjectService ProjectService;

		private WorkspaceConnectionViewModel[] workspaceConnections;
		private WorkspaceConnectionViewModel exactProjectWorkspaceConnection;

		public Melnotro365ViewModel(IActiveConnectionProvider connectionProvider, IMainDialogService dialogService, IProjectService projectService)
		{
			this.ConnectionProvider = connectionProvider;
			this.DialogService = dialogService;
			this.ProjectService = projectService;
			this.SignInCommand = new SimpleCommand(this.OnSignIn);
			this.SignUpCommand = new SimpleCommand(this.PerformSignUp, () => true);
			this.CreateWorkspaceCommand = new SimpleCommand(this.OnCreateWorkspace);
			this.LearnMoreCommand = new RelayCommand<object>(LearnMore);
			// Login and logout share one handler, which refreshes IsLoggedIn and waits in the
			// background for workspaces to load.
			connectionProvider.OnPortalLoggedIn += this.OnLoggedChanged;
			connectionProvider.OnPortalLoggedOut += this.OnLoggedChanged;
			connectionProvider.OnWorkspacesLoaded += this.OnWorkspacesLoaded;
			connectionProvider.OnDxpServerConnectChanged += this.OnDxpServerConnectionHandler;
			connectionProvider.OnActivateWorkspaiceWaitError += this.OnActivateWorkspaceError;
		}
		protected virtual void OnActivateWorkspaceError(object sender, EventArgs e)
		{
		}

		private void OnDxpServerConnectionHandler(object sender, EventArgs e)
		{
			OnPropertyChanged(nameof(this.State));
		}

		protected virtual void OnWorkspacesLoaded(object sender, EventArgs e)
		{
			this.OnPropertyChanged(nameof(State));
		}

		/// <summary>
		/// Polls every 100 ms for up to 10 seconds on a pool thread, queuing a workspace-loaded
		/// check at idle priority on the UI dispatcher; State is raised once the check succeeds.
		/// IsLoggedIn is raised at once, before the polling ends.
		/// </summary>
		protected virtual void OnLoggedChanged(object sender, EventArgs e)
		{
			const int timeOut = 10; // t's should be enough times to load workspaces and activate target it.		

			Task.Run(() =>
			{
				var stopwatch = new Stopwatch();
				stopwatch.Start();
				bool spaceLoaded = false;
				while (true)
				{
					Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						spaceLoaded = ProjectService.IsWorkspaceLoaded();
						if (spaceLoaded)
						{
							this.RaisePropertyChanged(@"State");
						}
					}), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

					// The flag is set by the queued callback, so the loop may run further
					// iterations after the check succeeds; the time bound ends it if loading never
					// completes.
					if (stopwatch.Elapsed.TotalSeconds > timeOut || spaceLoaded)
					{
						break;
					}

					Thread.Sleep(100);
				}
			});

			this.OnPropertyChanged(nameof(this.IsLoggedIn));
		}

		public bool HasWorkspace => this.HasAnyWorkspace();

		public bool IsLoggedIn => this.ConnectionProvider?.LoggedIn ?? false;

		public ICommand SignInCommand { get; }

		public SimpleCommand SignUpCommand { get; }

		public ICommand CreateWorkspaceCommand { get; }

		public ICommand LearnMoreCommand { get; }

		public string LearnMoreParams { get; set; }

		/// <summary>
		/// Login is checked first, so a logged-out user gets NoLoggedIn whatever the workspaces;
		/// with a workspace, IsConnected picks Connected or NotConnectionToWorkspace.
		/// </summary>
		public virtual Melnotro365State State
		{
			get
			{
				if (!this.ConnectionProvider.LoggedIn)
				{
					return Melnotro365State.NoLoggedIn;
				}

				if (this.HasAnyWorkspace())
				{
					return this.ConnectionProvider.IsConnected ? Melnotro365State.Connected : Melnotro365State.NotConnectionToWorkspace;
				}

				return Melnotro365State.NoWorkspace;
			}
		}

		public virtual string ProjectWorkspaceName => string.Empty;

		/// <summary>
		/// Cached after the first read; the one-workspace flag and the first and last accessors
		/// read this array, and the first and last give null when it is empty.
		/// </summary>
		public WorkspaceConnectionViewModel[] WorkspaceConnections => this.workspaceConnections ??= this.GetWorkspaceConnectionViewModels();

		public bool IsOneWorkspaceAvailable => this.WorkspaceConnections.Length == 1;

		public WorkspaceConnectionViewModel FirstWorkspaceConnection => this.WorkspaceConnections.FirstOrDefault();

		public WorkspaceConnectionViewModel ExactProjectWorkspaceConnection
		{
			get => this.exactProjectWorkspaceConnection;
			set => Set(ref this.exactProjectWorkspaceConnection, value);
		}
		public WorkspaceConnectionViewModel LastWorkspaceConnection => this.WorkspaceConnections.LastOrDefault();

		private void OnSignIn()
		{
			this.ConnectionProvider.SignIn();
		}

		private void PerformSignUp()
		{
			this.ConnectionProvider.SignUp();
		}

		protected virtual void OnCreateWorkspace()
		{
			this.ConnectionProvider.AddNewWorkspace();
			this.DialogService.Close();
		}

		protected bool HasAnyWorkspace()
		{
			return this.ConnectionProvider.HasWorkspace();
		}

		/// <summary>
		/// Wraps each workspace from the provider in its own view model, keeping the provider's
		/// order.
		/// </summary>
		protected virtual WorkspaceConnectionViewModel[] GetWorkspaceConnectionViewModels()
		{
			var connectionViewModels = new List<WorkspaceConnectionViewModel>();
			foreach (WorkspaceConnectionInfo workspace in this.ConnectionProvider.GetWorkspaces())
			{
				connectionViewModels.Add(new WorkspaceConnectionViewModel(workspace, this.ConnectionProvider));
			}

			return connectionViewModels.ToArray();
		}

		/// <summary>
		/// Example: "page?tab=1" splits into the base "page" and the query "tab=1"; text with no
		/// '?' or with more than one becomes the base with an empty query, and null leaves both
		/// empty.
		/// </summary>
		private void LearnMore(object urlParameters)
		{
			var parameters = urlParameters?.ToString();
			var baseUrl = string.Empty;
			var parametersString = string.Empty;

			if (!string.IsNullOrEmpty(parameters))
			{
				var parametersCollection = parameters.Split('?');
				if (parametersCollection.Length == 2)
				{
					baseUrl = parametersCollection[0];
					parametersString = parametersCollection[1];
				}
				else
				{
					baseUrl = parameters;
				}
			}

			DXP.Utils.OpenA365LearnMorePage(baseUrl, parametersString);
		}
	}
}
