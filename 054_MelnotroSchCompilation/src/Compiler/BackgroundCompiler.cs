/*
 * Compiles one project on a dedicated long-running task, and also on demand. RequestCompilation
 * sets an event, the loop in Start waits on it, and CompileIfNeeded compiles only when the
 * project's version is newer than the version of the container's current ProjectAdapter. Each
 * compile works on a copy of the project: it builds the structure and hierarchies, diffs them
 * against the previous adapter, runs the pre-compiler plugins, then installs a new ProjectAdapter
 * and may start validation. A shared serial counter lets a compile notice that a later one has
 * started and skip its remaining optional steps. Instances come from Create, which makes sure the
 * container has an adapter, since both the version check and the structure diff read it.
 */
using Melnotro.Sch.Base;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Compiler.Plugins;
using Melnotro.Sch.Compilation.Compiler.Settings;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Editor;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IoC = Melnotro.Sch.Base.Utils.IoCProvider;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.Compiler
{
	/// <summary>
	/// Manages continuous compilation for a given project.
	/// Allows also to compile it on demand.
	/// </summary>
	public class BackgroundCompiler : ICompiler, IDisposable
	{
		private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

		private readonly ProjectData projectData;
		private readonly ProjectContainer projectContainer;
		/// <summary>
		/// Consulted for suspension by the background loop and passed on to the notification
		/// sender.
		/// </summary>
		private readonly ICompilationController compilerController;

		private readonly IReadOnlyList<ICompilerPlugin> preCompilerPlugins;

		private readonly IExternalDataAccessExt externalDataAccess;

		/// <summary>
		/// Serial of the latest CompileInternal call; each call increments it, then rereads it to
		/// learn whether a newer call has started since.
		/// </summary>
		private long projectCompilationId;

		public static void Init()
		{
		}

		/// <summary>
		/// Cancelled by Stop; ends the wait in the loop started by Start.
		/// </summary>
		private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
		/// <summary>
		/// Set by RequestCompilation and reset by the loop just before it compiles; it stays set
		/// across the 100 ms retries.
		/// </summary>
		private readonly ManualResetEventSlim compilationRequest = new ManualResetEventSlim();

		private BackgroundCompiler(ProjectData projectData, ProjectContainer projectContainer, ICompilationController compilerController)
		{
			this.projectData = projectData;
			this.projectContainer = projectContainer;
			this.compilerController = compilerController;
			// Created once per compiler from the live project; every compile runs them in list
			// order.
			preCompilerPlugins = CompilerPluginsFactory.CreateCompilerPlugins(projectData);
			// Resolved once here; UpdateCrossReferencesIfRequired uses this instance after each
			// compile.
			externalDataAccess = IoC.Resolve<IExternalDataAccess>() as IExternalDataAccessExt;
		}

		public static BackgroundCompiler Create(ProjectData projectData, ICompilationController compilerController)
		{
			// The owner is cast directly, so the ProjectData must be owned by a ProjectContainer.
			var projectContainer = (ProjectContainer)projectData.Owner;
			// Without an adapter, one is built synchronously from a copy with version 0. Later
			// version checks can then trigger a real compile, and ProjectStructuresComparator has
			// a previous structure to diff against.
			if (projectContainer.ProjectAdapter == null)
			{
				// Note: This is a fallback scenario...
				var projectCopy = ProjectUtils.CreateProjectCopy(projectData, new ProjectCopyOptions());
				var projectOptions = projectContainer.ProjectOptions;
				var projectStructure = new ProjectStructureBuilder(projectCopy.Schematics, projectOptions)
					.Build();
				var annotations = projectContainer.Annotations;
				var hierarchies = HierarchyBuilder.Build(projectCopy, projectStructure, projectOptions, annotations);
				var compilationSettings = new CompilationSettings(IoC.Resolve<IGlobalSettingsProvider>().GlobalSettings);
				var compiledData = new CompiledData(projectCopy, projectStructure, hierarchies, projectOptions,
					projectContainer.Variants, annotations, ProjectStructuresDifferences.None, projectContainer, compilationSettings);
				var projectAdapter = new ProjectAdapter(compiledData) { Version = 0 };
				projectContainer.SetProjectAdapter(projectAdapter);
			}

			return new BackgroundCompiler(projectData, projectContainer, compilerController);
		}

		public void Start()
		{
			Logger.Debug("(V{1}) Background compiler starting... ({0})", projectData.ProjectFilePath, projectData.Version);
			var token = tokenSource.Token;
			// Passing the token to StartNew means a Stop issued before the task begins keeps it
			// from running at all.
			Task.Factory.StartNew(() =>
			{
				Logger.Debug("(V{1}) Background compiler started ({0})", projectData.ProjectFilePath, projectData.Version);
				while (true)
				{
					try
					{
						// Wait throws OperationCanceledException once Stop cancels the token,
						// which ends the loop.
						compilationRequest.Wait(token);
					}
					catch (OperationCanceledException)
					{
						break;
					}

					// While compilation is suspended or WaitForAllDocumentsLoad returns true, the
					// request stays set, so the loop polls every 100 ms instead of blocking.
					if (compilerController.IsSuspended(projectData.ProjectFilePath) ||
						projectData.Synchronization.WaitForAllDocumentsLoad(token))
					{
						Thread.Sleep(100);
						continue;
					}

					// Resetting before compiling means a request arriving during the compile sets
					// the event again and causes one more pass; resetting afterwards would lose
					// it.
					compilationRequest.Reset();
					if (token.IsCancellationRequested)
					{
						break;
					}

					Logger.Debug("(V{0}) Background compilation {1}", projectData.Version, projectData.ProjectFilePath);
					// Background passes always run ERC and issue notifications.
					CompileIfNeeded(true, true);
				}

				Logger.Debug("(V{1}) Background compiler stopped ({0})", projectData.ProjectFilePath, projectData.Version);
			}, tokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}

		/// <summary>
		/// Compiles only when IsCompilationNeeded says so. Any exception is logged as fatal and
		/// handed to the registered IUnhandledExceptionConsumer, which decides whether it
		/// propagates. The final log line reports DONE or SKIPPED, the elapsed time, and whether
		/// the current adapter has a flattened document.
		/// </summary>
		public void CompileIfNeeded(bool runErc, bool issueNotifications)
		{
			var compiledInfo = string.Empty;
			var sw = Stopwatch.StartNew();
			try
			{
				var isNeeded = IsCompilationNeeded();
				compiledInfo = (isNeeded ? "DONE" : "SKIPPED") + " ";
				if (isNeeded)
				{
					CompileInternal(runErc, issueNotifications);
				}
			}
			catch (Exception ex)
			{
				Logger.Fatal("(V{0}) Background compilation problem: {1}", projectData.Version, ex);
				IoC.Resolve<IUnhandledExceptionConsumer>().Process(ex);
			}
			Logger.Info("(V{0}) ({1:s\\.fff} s) Compilation request completed: {2} - {3}, Compiled: {4}",
				projectData.Version, sw.Elapsed, compiledInfo, projectData.ProjectFilePath, projectContainer.ProjectAdapter?.GetDocumentFlattened() != null);
		}

		private void CompileInternal(bool runErc, bool issueNotifications)
		{
			// Example: this call gets serial 5; if another call raises the counter to 6 while the
			// copy is made, the read below returns 6 and this call returns without compiling.
			var projectCompilationSerial = Interlocked.Increment(ref projectCompilationId);
			// This local shadows the field, so every later step, including the lock and the
			// version stored on the adapter, uses the copy; options, variants and annotations come
			// from the container.
			var projectData = CreateProjectCopy(
				out var projectOptions,
				out var projectVariants,
				out var annotations);

			var compilationSerial = Interlocked.Read(ref projectCompilationId);
			if (projectCompilationSerial != compilationSerial)
			{
				// Stopped because there is a new compile request that was not processed yet
				Logger.Info("(V{1}) Background compilation (cancelled) {0}", projectData.ProjectFilePath, projectData.Version);
				return;
			}

			var globalSettings = IoC.Resolve<IGlobalSettingsProvider>().GlobalSettings;
			// Pre-compile notifications go out before the compile lock is taken.
			SendPreCompileExtraNotifications(projectData.ProjectFilePath, projectData.Version);
			// Taken on the copy's Synchronization and released in the finally block below.
			projectData.Synchronization.GetCompileLock("DM_Compile");

			ProjectAdapter projectAdapter = null;
			try
			{
				BuildProjectStructureAndHierarchies(
					projectData,
					projectOptions,
					annotations,
					out var projectStructure,
					out var hierarchies);

				// Compares the new structure and schematics with those of the adapter being
				// replaced; the diff goes to the plugins and into the compiled data.
				var projectStructuresDiffs = ProjectStructuresComparator.Compare(
					projectStructure,
					projectContainer.ProjectAdapter.ProjectStructure,
					projectData.Schematics,
					projectContainer.ProjectAdapter.Schematics);

				// An empty name list makes RunPlugins run every pre-compiler plugin.
				RunPlugins(
					Array.Empty<string>(),
					projectData,
					projectStructure,
					hierarchies,
					projectOptions,
					projectVariants,
					annotations,
					projectStructuresDiffs,
					globalSettings,
					out var pluginsResult);

				// Uses the plugin-adjusted hierarchies, variants and annotations, not the ones
				// built above.
				var compilationSettings = new CompilationSettings(globalSettings);
				var compiledData = ProjectCompiler.CreateCompiledData(
					projectData,
					projectStructure,
					pluginsResult.Hierarchies,
					projectOptions,
					pluginsResult.ProjectVariants,
					pluginsResult.Annotations,
					projectStructuresDiffs,
					projectContainer,
					compilationSettings);

				// The adapter carries the copy's version, which IsCompilationNeeded later compares
				// with the live project version.
				projectAdapter = new ProjectAdapter(compiledData) { Version = projectData.Version };
				projectAdapter.DoCompile();
				// Installed before any serial check, so even a compile overtaken by a newer one
				// replaces the container's adapter.
				projectContainer.SetProjectAdapter(projectAdapter);
				projectContainer.UpdateNetColorsCacheIfRequired();
				UpdateCrossReferencesIfRequired(compiledData);

				compilationSerial = Interlocked.Read(ref projectCompilationId);
				// ERC starts only when no newer compile has started and the adapter is flattened.
				if (runErc && projectCompilationSerial == compilationSerial && projectAdapter.IsFlattened())
				{
					var erOptions = compiledData.ProjectOptions.ErrorReporting;
					var ercMatrix = compiledData.ProjectOptions.ERCConnectionMatrix;
					IoC.Resolve<IProjectValidator>().Start(projectData, erOptions, ercMatrix, compiledData, projectAdapter.ViolationManager);
				}
			}
			finally
			{
				// Resetting synchronisation on project data. Observers will retry to compile providing a new project data.
				if (projectAdapter?.IsFlattened() == true)
				{
					// Readiness is signalled only for a flattened adapter.
					projectData.Synchronization.CompilationDataReady();
				}
				// Released on every path, including exceptions from building or compiling.
				projectData.Synchronization.ReleaseCompileLock();
			}

			compilationSerial = Interlocked.Read(ref projectCompilationId);
			// Reaching here means nothing threw, so projectAdapter is set. Adapter notifications
			// are skipped once a newer compile has started, while the post-compile notifications
			// below are sent either way.
			if (issueNotifications && projectCompilationSerial == compilationSerial)
			{
				projectAdapter.NotificationProcess(null);
			}
			SendPostCompileExtraNotifications(projectData.ProjectFilePath, projectData.Version);
		}

		private ProjectData CreateProjectCopy(
			out Project.ProjectOptions projectOptions,
			out IReadOnlyList<ProjectVariant> projectVariants,
			out Annotations annotations)
		{
			var projectDataCopy = ProjectUtils.CreateProjectCopy(projectData, new ProjectCopyOptions());
			projectOptions = projectContainer.ProjectOptions;
			projectVariants = projectContainer.Variants;
			annotations = projectContainer.Annotations;

			return projectDataCopy;
		}

		private void BuildProjectStructureAndHierarchies(
			ProjectData project,
			Project.ProjectOptions projectOptions,
			Annotations annotations,
			out ProjectStructure projectStructure,
			out SignalCreator.Project.ProjectHierarchies hierarchies)
		{
			var schematics = project.Schematics;
			// Hierarchies are built from the structure, so the structure must come first.
			projectStructure = new ProjectStructureBuilder(schematics, projectOptions).Build();
			hierarchies = HierarchyBuilder.Build(project, projectStructure, projectOptions, annotations);
		}

		private void RunPlugins(string[] pluginsToRunNames,
			ProjectData project,
			ProjectStructure projectStructure,
			SignalCreator.Project.ProjectHierarchies hierarchies,
			Project.ProjectOptions projectOptions,
			IReadOnlyList<ProjectVariant> projectVariants,
			Annotations annotations,
			ProjectStructuresDifferences projectStructuresDiffs,
			IGlobalSettings globalSettings,
			out PluginsResult pluginsResult
		)
		{
			// The result starts from the unmodified hierarchies, variants and annotations, and
			// every plugin gets the same input and the same result object, in list order.
			pluginsResult = new PluginsResult(hierarchies, projectVariants, annotations);
			var pluginsInput = new PluginsInput(
				project,
				projectStructure,
				hierarchies,
				projectOptions,
				projectVariants,
				annotations,
				projectStructuresDiffs,
				projectContainer,
				globalSettings);

			foreach (var pluginRunner in preCompilerPlugins)
			{
				// An empty list runs all plugins; otherwise only those whose Name matches exactly,
				// since Contains uses default string equality.
				if (pluginsToRunNames.Length == 0 || pluginsToRunNames.Contains(pluginRunner.Name))
				{
					var sw = Stopwatch.StartNew();
					pluginRunner.Execute(pluginsInput, pluginsResult);
					Logger.Info("(V{0}) ({2:s\\.fff} s) Plugin '{1}' completed",
						project.Version, pluginRunner.Name, sw.Elapsed);
				}
			}
		}

		private void UpdateCrossReferencesIfRequired(CompiledData compiledData)
		{
			// ignore initial compiles during different kinds of imports, some imports are long op to make sense here and
			// some let foreign process request cross references, so the cross references will be created anyway
			// on the subsequent requests in a controlled and expected time in the original import process
			if (projectContainer.IsImportUnderway)
			{
				return;
			}

			externalDataAccess.UpdateCrossReferencesIfRequired(compiledData);
		}

		private void SendPreCompileExtraNotifications(string projectPath, int projectVersion)
		{
			CompileNotificationsSender.Send(projectContainer, projectPath, projectVersion, CompileNotificationType.Pre, compilerController);
		}

		private void SendPostCompileExtraNotifications(string projectPath, int projectVersion)
		{
			CompileNotificationsSender.Send(projectContainer, projectPath, projectVersion, CompileNotificationType.Post, compilerController);
		}

		/// <summary>
		/// Example: adapter version 4 and project version 5 give true, and equal versions give
		/// false. With no adapter, the lifted comparison null &lt; 5 is false. With the debug
		/// CompilationDisabled switch on, a flattened adapter returns false at once; otherwise the
		/// version check still applies.
		/// </summary>
		private bool IsCompilationNeeded()
		{
			if (Core.Debug.DebugAdapter.Instance.CompilationDisabled)
			{
				var projectAdapter = projectContainer.ProjectAdapter;
				if (projectAdapter != null && projectAdapter.IsFlattened())
				{
					return false;
				}
			}

			var oldVersion = projectContainer.ProjectAdapter?.Version;
			var newVersion = projectData.Version;
			return oldVersion < newVersion;
		}

		public void RequestCompilation(string info)
		{
			Logger.Info("(V{0}) Compilation requested ({1}): {2}", projectData.Version, projectData.ProjectFilePath, info);
			// This only sets the event, so several requests made before the loop wakes result in a
			// single compile.
			compilationRequest.Set();
		}

		public void Stop()
		{
			// Only cancels; the loop exits at its next wait or token check, and Dispose does not
			// cancel.
			tokenSource.Cancel();
		}

		public void Dispose()
		{
			tokenSource?.Dispose();
			compilationRequest?.Dispose();
		}
	}
}
