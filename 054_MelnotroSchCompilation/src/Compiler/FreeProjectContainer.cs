/*
 * Project container for documents open outside a project. Document lookups are answered from three
 * case-insensitive maps of lazily created logical adapters and from a top document path.
 * FreeProjectCompiler replaces both the maps and the path on each compilation request. Almost
 * every other member returns a fixed value or does nothing: there are no variants, physical or
 * flattened documents, or violations, and compilation, suspend and resume all report success.
 * Compiler is null until SetProjectWatcher creates it.
 */
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.SignalCreator.Project;
using RT_ClientServerInterface;
using RT_SafeInterfaceList;
using RT_Workspace;
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class FreeProjectContainer : ProjectContainerBase
    {
        /// <summary>
        /// Null until SetProjectWatcher runs, and exposed through Compiler.
        /// </summary>
        private FreeProjectCompiler freeProjectCompiler;
        /// <summary>
        /// Set by FreeProjectCompiler to the path of the schematic whose file name sorts first.
        /// Null before the first request.
        /// </summary>
        private string topDocumentPath;
        /// <summary>
        /// Start empty, so lookups made before the first compilation request return null instead of
        /// failing.
        /// </summary>
        private Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsPathMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsNamesMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsUniqueIdsMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// One shared empty list serves every call to Variants.
        /// </summary>
        private static readonly IReadOnlyList<ProjectVariant> EmptyVariants = new List<ProjectVariant>();

        public override IReadOnlyList<ProjectVariant> Variants => EmptyVariants;
        public override ProjectVariantId CurrentProjectVariantId => ProjectVariantId.NoVariations;
        public override bool IsProjectLoaded => false;
        public override ICompiler Compiler => freeProjectCompiler;
        public override ProjectState ProjectState => ProjectState.eOpen;

        public override void SetProjectWatcher(ProjectChangesWatcher projectWatcher)
        {
            base.SetProjectWatcher(projectWatcher);
            // The compiler receives the watcher's project data and this container, so its requests
            // write the maps and top path back here.
            freeProjectCompiler = new FreeProjectCompiler(projectWatcher.GetProjectData(), this);
        }

        public void SetTopDocumentPath(string documentPath)
        {
            topDocumentPath = documentPath;
        }

        public void UpdateDocumentsMap(Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsPathMap, Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsNamesMap, Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>> freeDocsUniqueIdsMap)
        {
            // The maps are kept by reference, not copied. The compiler builds fresh ones for every
            // request.
            this.freeDocsPathMap = freeDocsPathMap;
            this.freeDocsNamesMap = freeDocsNamesMap;
            this.freeDocsUniqueIdsMap = freeDocsUniqueIdsMap;
        }

        public override RT_Workspace.IDocument GetPhysicalDocument(int index)
        {
            return null;
        }

        public override int GetPhysicalDocumentsCount()
        {
            return 0;
        }

        public override RT_Workspace.IDocument GetTopLevelLogicalDocument()
        {
            // Resolves through the path map, so the top document's adapter is built on first
            // access. A null path gives null.
            return GetDocumentByPath(topDocumentPath);
        }

        public override RT_Workspace.IDocument GetTopLevelPhysicalDocument()
        {
            return null;
        }

        public override RT_Workspace.IDocument GetDocumentFlattened()
        {
            return null;
        }

        public override RT_Workspace.IDocument GetDocumentByDocumentId(string documentId)
        {
            // A null id becomes an empty key because Dictionary rejects null keys. A miss leaves
            // value null, and a hit builds the adapter on first read of Value.
            freeDocsUniqueIdsMap.TryGetValue(documentId ?? string.Empty, out var value);
            return value?.Value;
        }

        public override RT_Workspace.IDocument GetDocumentByName(string documentName)
        {
            // Returns the first schematic registered under this file name, ignoring letter case.
            freeDocsNamesMap.TryGetValue(documentName ?? string.Empty, out var value);
            return value?.Value;
        }

        public override RT_Workspace.IDocument GetDocumentByPath(string documentPath)
        {
            // Returns null for an unknown path. A hit builds the adapter on its first access.
            freeDocsPathMap.TryGetValue(documentPath??string.Empty, out var value);
            return value?.Value;
        }

        public override bool Compile(bool populateMessagesManager)
        {
            // Free documents are never compiled, and success is reported without doing any work.
            return true;
        }

        public override bool MainCompile(TCompileMode compileMode, IDocument specificDocument, bool forceCompile, bool showMessagePanel)
        {
            return true;
        }

        public override int GetViolationsCount()
        {
            return 0;
        }

        public override RT_Workspace.IViolation GetViolation(int index)
        {
            return null;
        }

        public override void ClearViolations()
        {
        }

        public override void SetErrorLevels(TErrorKind errorKind, TErrorLevel errorLevel)
        {
        }

        public override void SetErrorLevelsForConnections(TConnectionCode row, TConnectionCode column, TErrorLevel errorLevel)
        {
        }

        public override bool SuspendContinuousCompilation()
        {
            return true;
        }

        public override bool ResumeContinuousCompilation()
        {
            return true;
        }

        public override uint GetNetColorByName(string netName)
        {
            // Returns one fixed value for every net name. SetNetColorByName and ClearAllNetColors
            // store nothing.
            return 536870912u;
        }

        public override void SetNetColorByName(string netName, uint color)
        {
        }

        public override void ClearAllNetColors()
        {
        }

        public override int GetNetInfosToExportCount()
        {
            return 0;
        }

        public override string GetNetInfoToExport(int index)
        {
            return null;
        }

        public override RT_Workspace.TFlattenMode GetHierarchyModeForCompile()
        {
            // Reports connectivity flattening regardless of which documents are loaded.
            return TFlattenMode.FLATTEN_MODE_CONNECTIVITY;
        }

        public override bool IsInCompilationState()
        {
            return false;
        }

        public override bool NeedsCompile()
        {
            return false;
        }

        public override void AddMissingAutoCrossRefs()
        {
        }

        public override RT_Workspace.IDocument GetScrapDocument(string documentPath)
        {
            // A scrap document is resolved by the same path lookup as GetDocumentByPath.
            return GetDocumentByPath(documentPath??string.Empty);
        }

        public override void SetConnectedNetsColor(RT_Workspace.INet net, uint color)
        {
        }

        public override void SetConnectedNetsColor(ISafeInterfaceList nets, uint color)
        {
        }

        public override IVirtualParametersManager GetVirtualParametersManager() => null;
        public override IAutomaticSheetsNumbers GetAutomaticSheetsNumbers() => null;
        public override bool ForceCompilationOnMainThread()
        {
            // Always true for this container.
            return true;
        }

        public override void RegisterCompilationNotification(Action action, int projectVersion, CompileNotificationType type, ActionId actionId = ActionId.ProcessConnectivity)
        {
        }

        public override void RegisterUniqueIdMappings(IEnumerable<(int ProjectVersion, string SchematicPath, IReadOnlyList<Core.Model.ConsistencyStrategy.UniqueIdMappingInfo> Mappings)> uniqueIdMappings)
        {
        }

        public override void ExecuteUsingSchematicBuilder(string schematicFilePath, Action<SchematicBuilder> action)
        {
        }

        public override IGetObjectsByPhysicalName GetObjectsByPhysicalNameProvider() => null;

        /// <summary>
        /// Variants stay empty whatever is passed, and no compilation is requested.
        /// </summary>
        public override void SetProjectVariants(IReadOnlyList<ProjectVariant> projectVariants, bool requestCompilation)
        {
            // Do nothing
        }
    }
}
