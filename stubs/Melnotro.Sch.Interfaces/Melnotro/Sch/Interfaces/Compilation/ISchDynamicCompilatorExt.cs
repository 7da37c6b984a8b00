// Stand-in for the host's Melnotro.Sch.Interfaces.Compilation.ISchDynamicCompilatorExt.
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Interfaces.Compilation
{
    public interface ISchDynamicCompilatorExt
    {
        string GetOwnerProjectPath(string documentPath);
        Rt_Schematic.ISchCommandManager CreateCommandManager(string projectPath, string documentPath, bool newRouter);
        SCHInterfaces.ISchDocument GetActiveDocument();
        void RefreshOpenDocuments(bool updateAll);
        void RefreshOpenDocuments(IEnumerable<string> documentPaths, bool updateAll);
        void FinalizeScrapCompile(string documentPath);
        void PerformSpatialAnalysis(string documentPath);
        void UpdateObject(SCHInterfaces.IBasicContainer dataObject, string projectPath, string documentPath);
        void ProjectOpening(string projectPath);
        void ProjectClosed(string projectPath, bool notify);
        void ProjectCompiled(string projectPath);
        void ProjectActivate(string projectPath);
        void ProjectSettingsChanged(string projectPath);
        void ProjectVariantChanged(string projectPath);
        void ProjectDocumentsOrderChanged(string projectPath);
        void ProjectImportStarted(string projectPath);
        void ProjectImportFinished(string projectPath);
        void ProjectManagedParametersChanged(string projectPath);
        void ProjectNameChanging(string oldPath, string newPath);
        void DocumentOpening(string projectPath, string documentPath);
        bool TryGetAutomaticSheetNumber(string projectPath, string documentPath, out string automaticSheetNumber);
        void DocumentClosed(string projectPath, string documentPath, bool modified);
        void DocumentActivate(string documentPath);
        void DocumentSaved(string documentPath);
        void DocumentBeforeSave(string documentPath);
        (ISchDataSheet Sheet, SchematicDataState State, bool IsDeviceSheet) DocumentRemoved(string projectPath, string documentPath);
        void DocumentRemoved(string documentPath);
        void DocumentAdded(string projectPath, string documentPath, SchematicDataState state);
        void DocumentLoading(ISchDataSheet sheet, string projectPath, string documentPath, bool isDeviceSheet, SchematicDataState state);
        void DocumentNameChanging(string projectPath, string oldPath, string newPath);
        void DocumentRevisionChanged(string documentPath);
        void LibraryAdded(string projectPath, string libraryPath);
        void LibraryRemoved(string projectPath, string libraryPath);
        void LibraryUpdateFromLocalLibraries();
        void CompilePreferencesChanged();
        void AutomaticCrossReferencesSettingsChanged();
        void LibrarySourceChanged();
    }
}
