/*
 * Defines the abstract base for a project container. It holds a few settable members: annotations,
 * library cache, options, original project, an import flag and a change watcher. Subclasses supply
 * everything else through the abstract members. Disposal follows the standard pattern: the
 * finalizer calls Dispose(false), which only drops the original project reference. Dispose() calls
 * Dispose(true), which also disposes and clears the library cache and the watcher. A flag makes
 * any later call return at once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Project;
using RT_ClientServerInterface;
using RT_SafeInterfaceList;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Compiler
{
	public abstract class ProjectContainerBase : IDisposable, IDDMProject, IProjectContainer, IOriginalProjectProvider
	{
		/// <summary>
		/// Starts with an empty annotation container, so the property is non-null until a caller
		/// assigns something else.
		/// </summary>
		public Core.Model.Annotations Annotations { get; set; } = new Core.Model.Annotations(new AnnotationDataContainer());

		/// <summary>
		/// Dispose(true) disposes whatever cache is held here, so assigning one hands its disposal
		/// to this container.
		/// </summary>
		public LibraryCache LibraryCache { get; set; }

		public ProjectOptions ProjectOptions { get; set; } = new ProjectOptions();

		/// <summary>
		/// Changed only through SetOriginalProject, and cleared on both dispose paths.
		/// </summary>
		public IProject OriginalProject { get; private set; }

		public ProjectType ProjectType { get; set; }

		/// <summary>
		/// Changed only through SetIsImportUnderway; nothing in this class reads it.
		/// </summary>
		public bool IsImportUnderway { get; private set; }

		/// <summary>
		/// Owned by this container: Dispose(true) disposes the watcher held at that moment.
		/// </summary>
		public ProjectChangesWatcher ProjectWatcher { get; private set; }

		public abstract IReadOnlyList<ProjectVariant> Variants { get; }

		public abstract ProjectVariantId CurrentProjectVariantId { get; }

		public abstract bool IsProjectLoaded { get; }

		public abstract ICompiler Compiler { get; }

		public abstract ProjectState ProjectState { get; }

		public abstract IDocument GetPhysicalDocument(int index);

		public abstract int GetPhysicalDocumentsCount();

		public abstract IDocument GetTopLevelLogicalDocument();

		public abstract IDocument GetTopLevelPhysicalDocument();

		public abstract IDocument GetDocumentFlattened();

		public abstract int GetViolationsCount();
		
		public abstract IViolation GetViolation(int index);

		public abstract void ClearViolations();

		public abstract IDocument GetDocumentByPath(string documentPath);

		public abstract bool Compile(bool populateMessagesManager);

		public abstract void AddMissingAutoCrossRefs();

		public abstract IDocument GetScrapDocument(string documentPath);

		public abstract TFlattenMode GetHierarchyModeForCompile();
		
		public abstract bool IsInCompilationState();
		
		public abstract bool NeedsCompile();
		
		public abstract IDocument GetDocumentByDocumentId(string documentId);
		
		public abstract void SetConnectedNetsColor(INet net, uint color);

		public abstract void SetConnectedNetsColor(ISafeInterfaceList nets, uint color);

		public abstract IDocument GetDocumentByName(string documentName);

		public abstract bool MainCompile(TCompileMode compileMode, IDocument specificDocument, bool forceCompile, bool showMessagePanel);

		public abstract void SetErrorLevels(TErrorKind errorKind, TErrorLevel errorLevel);

		public abstract void SetErrorLevelsForConnections(TConnectionCode row, TConnectionCode column, TErrorLevel errorLevel);

		public abstract bool SuspendContinuousCompilation();
		
		public abstract bool ResumeContinuousCompilation();
		
		public abstract uint GetNetColorByName(string netName);
		
		public abstract void SetNetColorByName(string netName, uint color);
		
		public abstract void ClearAllNetColors();
		
		public abstract int GetNetInfosToExportCount();
		
		public abstract string GetNetInfoToExport(int index);

		public abstract IVirtualParametersManager GetVirtualParametersManager();
		public abstract IAutomaticSheetsNumbers GetAutomaticSheetsNumbers();

		public abstract bool ForceCompilationOnMainThread();
		
		public abstract void RegisterCompilationNotification(Action action, int projectVersion, CompileNotificationType type, ActionId actionId = ActionId.None);

		public abstract void RegisterUniqueIdMappings(IEnumerable<(int ProjectVersion, string SchematicPath, IReadOnlyList<Core.Model.ConsistencyStrategy.UniqueIdMappingInfo> Mappings)> uniqueIdMappings);

		public abstract void ExecuteUsingSchematicBuilder(string schematicFilePath, Action<Core.DesignUtils.SchematicBuilder> action);

		public abstract IGetObjectsByPhysicalName GetObjectsByPhysicalNameProvider();

		public abstract void SetProjectVariants(IReadOnlyList<ProjectVariant> projectVariants, bool requestCompilation);

		public void SetOriginalProject(IProject originalProject)
		{
			OriginalProject = originalProject;
		}

		public void SetIsImportUnderway(bool isImportUnderway)
		{
			IsImportUnderway = isImportUnderway;
		}

		/// <summary>
		/// Virtual so subclasses can react to a new watcher; this base version only swaps the
		/// reference and does not dispose the watcher it replaces.
		/// </summary>
		public virtual void SetProjectWatcher(ProjectChangesWatcher projectWatcher)
		{
			ProjectWatcher = projectWatcher;
		}

		/// <summary>
		/// Guards Dispose(bool) so the release steps run at most once per instance.
		/// </summary>
		private bool isDisposed;

		/// <summary>
		/// Runs only if Dispose() was never called, because Dispose() suppresses finalization; it
		/// passes false so other managed objects are left alone.
		/// </summary>
		~ProjectContainerBase()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			// Everything has already been released by Dispose(true), so the finalizer run is
			// skipped.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposed)
			{
				return;
			}

			// Runs on both paths because it is only a reference drop; the project object itself is
			// not disposed here.
			OriginalProject = default;
			// Managed members are disposed only on an explicit Dispose; during finalization they
			// may already have been finalized themselves.
			if (isDisposing)
			{
				LibraryCache?.Dispose();
				LibraryCache = default;
				
				ProjectWatcher?.Dispose();
				ProjectWatcher = default;
			}

			// Set after releasing, so a repeated Dispose() returns at the guard instead of
			// disposing the cache or watcher again.
			isDisposed = true;
		}
	}
}
