/*
 * Wraps the SchDataModel singleton and forwards most ISchDataModel calls to it unchanged. It adds
 * a sheets cache keyed by file path plus project file path. Both ImportSheet overloads go through
 * ImportSheetInternal. That method holds a per-pair lock from the cache manager and either reuses
 * a cached sheet, replaying after-import event processing for it, or imports a fresh sheet through
 * SchDataModel and caches it. The project-aware overload then fixes unique ids against the
 * project's generators. Project loading locks are taken and released per file through the same
 * cache manager, and the first overload waits on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melnotro.Sch.Base.Collections;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.SheetsCache;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.ImportExport;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.UI;
using NLog;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_SchBase;
using RT_SchDataModel;
using RT_SchInteractive;
using RT_Workspace;

namespace Melnotro.Sch.Core
{
    public class SchDataModel2 : ISchDataModel
    {
        #region Singleton

        private static SchDataModel2 dataModel;
        /// <summary>
        /// Created on first read of the property and kept afterwards.
        /// </summary>
        public static SchDataModel2 Instance
        {
            get
            {
                if (dataModel == null)
                {
                    dataModel = new SchDataModel2();
                }

                return dataModel;
            }
        }

        #endregion

        #region Actions exposed for testability

        /// <summary>
        /// One cache manager per wrapper instance. It holds the cached sheets, the per-sheet sync
        /// objects and the project loading locks.
        /// </summary>
        private readonly ISheetsCacheManager sheetsCacheManager = SheetsCacheManagerFactory.CreateManager();

        /// <summary>
        /// Reads SchDataModel.Instance during construction, so whatever that getter does has
        /// happened before this wrapper is returned.
        /// </summary>
        private SchDataModel2()
        {
            var dataModel = SchDataModel.Instance;
        }

        public void AddOrUpdateSheetInCache(string filePath, string projectFilePath, SchDataSheet sheet)
        {
            sheetsCacheManager.AddOrUpdateSheet(filePath, projectFilePath, sheet);
        }

        public void RenameSheetInCache(string oldFilePath, string newFilePath, string projectFilePath)
        {
            sheetsCacheManager.RenameSheet(oldFilePath, newFilePath, projectFilePath);
        }

        /// <summary>
        /// Each file is re-keyed separately from the old project path to the new one. An empty
        /// sequence changes nothing.
        /// </summary>
        public void RenameProjectOfSheetsInCache(IEnumerable<string> filesPaths, string oldProjectFilePath, string newProjectFilePath)
        {
            foreach (var filePath in filesPaths)
            {
                sheetsCacheManager.RenameProjectOfSheet(filePath, oldProjectFilePath, newProjectFilePath);
            }
        }

        public void RemoveSheetFromCache(string filePath, string projectFilePath)
        {
            sheetsCacheManager.RemoveSheet(filePath, projectFilePath);
        }

        /// <summary>
        /// Uses the same sync object as ImportSheetInternal for this file and project pair. Event
        /// processing therefore never overlaps an import of the same pair.
        /// </summary>
        public void ProcessSheetUsingEventHandler(
            SchDataSheet sheet, SchSheet ownerSheet, string filePath, string projectFilePath, IDataModelEventHandler eventHandler)
        {
            lock (sheetsCacheManager.GetOrAddSheetsCacheSyncObject(filePath, projectFilePath))
            {
                ProcessSheetUsingEventHandler(sheet, ownerSheet, eventHandler);
            }
        }
        #endregion

        #region Accessor action for sheets

        /// <summary>
        /// Takes one loading lock per file, in the order given. Each must later be released with
        /// its own ReleaseProjectSheetLoadingLock call for that file and project.
        /// </summary>
        public void GetProjectSheetsLoadingLocks(IEnumerable<string> filesPaths, string projectFilePath)
        {
            foreach (var filePath in filesPaths)
            {
                sheetsCacheManager.GetProjectSheetLoadingLock(filePath, projectFilePath);
            }
        }

        public void ReleaseProjectSheetLoadingLock(string filePath, string projectFilePath)
        {
            sheetsCacheManager.ReleaseProjectSheetLoadingLock(filePath, projectFilePath);
        }

        /// <summary>
        /// Keys are file paths. One file can map to several entries, one per project file path it
        /// is cached under.
        /// </summary>
        public MultiMap<string, (string ProjectFilePath, SheetInfo SheetInfo)> GetSheetsCacheCopy()
        {
            return sheetsCacheManager.GetSheetsCacheCopy();
        }
        #endregion

        #region ISchDataModel Members

        public ISchDataPreferences GetPreferences()
        {
            return SchDataModel.Instance.GetPreferences();
        }

        public ISchDataObject CreateDataModelObject(ISch_BasicContainer owner, TObjectId objectId)
        {
            return SchDataModel.Instance.CreateDataModelObject(owner, objectId);
        }

        public ISchDataIterator GetDataIterator()
        {
           return SchDataModel.Instance.GetDataIterator();
        }
        
	    public ISchDataLibraryIterator GetDataLibraryIterator()
	    {
		    return SchDataModel.Instance.GetDataLibraryIterator();
	    }

        public ISchDataSerializer GetSerializer(TSerializerType type, string filePath, int mode)
        {
            return SchDataModel.Instance.GetSerializer(type, filePath, mode);
        }

        public ISchDataFontManager GetFontManager()
        {
            return SchDataModel.Instance.GetFontManager();
        }

        /// <summary>
        /// Only a SchSheet owner is accepted. The call first waits for any project loading of this
        /// file to finish. It then imports with "&lt;undefined&gt;" as the project path, so these
        /// sheets are cached under a key separate from project loads, and cache reuse is always
        /// allowed.
        /// </summary>
        public bool ImportSheet(object ownerObj, string filePath, TSerializerType serializerType, 
            TFileFormatVersion version, IDataModelEventHandler eventHandler, out string errorMessage)
        {
            if (ownerObj is SchSheet ownerSheet)
            {
                sheetsCacheManager.WaitForProjectSheetLoadingToFinish(filePath);

                return ImportSheetInternal(ownerSheet, filePath, "<undefined>", serializerType,
                    version, eventHandler, useCachedSheetIfPossible: true, out _, out errorMessage);
            }

            errorMessage = "OwnerObject of a different type than SchSheet.";
            return false;
        }

        public bool ImportSheet(
            string filePath,
            TSerializerType serializerType,
            TFileFormatVersion version,
            IDataModelEventHandler eventHandler,
            bool useCachedSheetIfPossible,
            IUniqueIdGeneratorsProvider uniqueIdGeneratorsProvider,
            string sheetUniqueIdFromProject,
            out SchDataSheet sheet,
            out IReadOnlyList<UniqueIdMappingInfo> uniqueIdMappingInfos,
            CancellationToken? cancellationToken = default)
        {
            // The project path used as part of the cache key comes from the project-scope
            // generator.
            var projectFilePath = uniqueIdGeneratorsProvider.ProjectScopeGenerator.ProjectFilePath;
            var importResult = ImportSheetInternal(null, filePath, projectFilePath, serializerType,
                version, eventHandler, useCachedSheetIfPossible, out sheet, out var errorMessage, cancellationToken);

            // Unique ids are fixed only when the import returned true. Otherwise the shared empty
            // mapping list is returned. The sheet out value may still be set then, for example
            // when cancellation was seen after a cache hit.
            uniqueIdMappingInfos = importResult
                ? UniqueIdConsistencyStrategyExt.FixUniqueIdsIfRequired(sheet,
                    uniqueIdGeneratorsProvider,
                    new FixUniqueIdsContext(filePath, sheetUniqueIdFromProject))
                : UniqueIdConsistencyStrategyExt.EmptyMappingInfos;

	        return importResult;
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns true for a sheet taken from the cache or a successful fresh import. Cancellation
        /// is checked only after that work is done, so a cancelled call still pays for the import
        /// but reports false.
        /// </summary>
        private bool ImportSheetInternal(
            SchSheet ownerSheet,
            string filePath,
            string projectFilePath,
            TSerializerType serializerType,
            TFileFormatVersion version,
            IDataModelEventHandler eventHandler,
            bool useCachedSheetIfPossible,
            out SchDataSheet sheet,
            out string errorMessage,
            CancellationToken? cancellationToken = default)
        {
            // One sync object per file and project pair. A second concurrent import of the same
            // pair waits here and can then find the first one's result in the cache.
            lock (sheetsCacheManager.GetOrAddSheetsCacheSyncObject(filePath, projectFilePath))
            {
                // Cache hit: the cached sheet is re-attached and passed through after-import event
                // processing instead of being read from disk.
                if (useCachedSheetIfPossible && TryGetSheetFromCache(ownerSheet, filePath, projectFilePath, eventHandler, out sheet))
                {
                    errorMessage = string.Empty;

                    // A cancelled cache hit returns false with an empty error message. The sheet
                    // stays in the cache and the out parameter is still set.
                    if (cancellationToken != null && cancellationToken.Value.IsCancellationRequested)
                    {
                        return false;
                    }

                    Logger.Warn("Import Sheet {0} - sheet was taken from cache (objects:{1})", filePath, sheet.Count());
                    return true;
                }

                // Without an owner a standalone sheet is created. With an owner, that owner's
                // existing data object is filled in place.
                sheet = ownerSheet == null ? new SchDataSheet(null, TObjectId.eSheet) : ownerSheet.DataObject as SchDataSheet;
                // The loading flag stays set for the whole import. It is cleared in finally on
                // every exit path, including exceptions and the cancellation return.
                sheet.SetIsLoading(true);

                try
                {
                    var result = ImportObject(sheet, filePath, serializerType, version, eventHandler, out errorMessage);
                    if (result)
                    {
                        // A cancelled import returns false after a successful read and is not
                        // added to the cache.
                        if (cancellationToken != null && cancellationToken.Value.IsCancellationRequested)
                        {
                            return false;
                        }

                        Logger.Warn("Import Sheet {0} - sheet was imported (objects:{1})", filePath, sheet.Count());
                        // Only successful, uncancelled imports reach the cache. An existing entry
                        // for the same pair is replaced.
                        sheetsCacheManager.AddOrUpdateSheet(filePath, projectFilePath, sheet);
                    }

                    return result;
                }
                finally
                {
                    sheet.SetIsLoading(false);
                }
            }
        }

        /// <summary>
        /// Returns false without touching the event handler when the pair is not cached.
        /// </summary>
        private bool TryGetSheetFromCache(SchSheet ownerSheet, string filePath, string projectFilePath, IDataModelEventHandler eventHandler,
            out SchDataSheet sheet)
        {
            if (sheetsCacheManager.TryGetSheet(filePath, projectFilePath, out sheet))
            {
                ProcessSheetUsingEventHandler(sheet, ownerSheet, eventHandler);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless a handler is given and it supports the after-import event. Attaching
        /// to a sheet that already has an owner is logged as an error, but processing continues and
        /// the new owner replaces the old one. Debug reloading notifications bracket the work and
        /// are closed in finally.
        /// </summary>
        private void ProcessSheetUsingEventHandler(SchDataSheet sheet, SchSheet ownerSheet, IDataModelEventHandler eventHandler)
        {
            if (eventHandler != null && eventHandler.SupportsAfterImportDocumentEvent())
            {
                if (ownerSheet != null && sheet.Owner != null)
                {
                    Logger.Error("Trying to attach SchSheet to existing SchDataSheet with already attached SchSheet.");
                }

                DebugAdapter.Instance.SchematicReloadingStarted();
                try
                {
                    // So this would be incorrect, but we need some owner for the modifications that could happen in the 
                    // below code due to attaching new graphical objects.
                    // The owner sheet is the most suitable here (especially when dealing with Vault files).
                    sheet.SetOwner(ownerSheet);
                    ownerSheet?.SetDataObject(sheet);

                    // Fixing AD-6809 issues:
                    //     FSD: 'When converting multiple Autodesk Vault documents concurrently, dots are added to sheets.'
                    //     The problem is that during BeforeRestructureSch (<-AfterImportExportDocument) a new SchDetail object
                    //     is added to sheet and its constructor is initializing fonts, thus modifying sheet.

                    // We need to set this flag also for new sheets (AD-10399, AD-15456)
	                ownerSheet?.SetState_Layer1EngineImportActive(true);

                    // The first two lists are filled from the sheet and passed to the event. The
                    // export list only serves the two clearing calls that follow.
                    var baseWarehouse = new SchDataObjectList();
                    var sheetAndAdditionalWarehouse = new SchDataObjectList();
                    var exportWarehouse = new SchDataObjectList();

                    SchDataImporterExporterUtils.FillBaseAndAdditionalWarehouses(sheet, eventHandler: null,
                        baseWarehouse, sheetAndAdditionalWarehouse);
                    SchDataImporterExporterUtils.ClearBaseWarehouseAfterImport(baseWarehouse, exportWarehouse);
                    SchDataImporterExporterUtils.ClearBaseWarehouseAfterExport(exportWarehouse);

                    var event_ = new SchDataAfterImportDocumentEvent(sheet, baseWarehouse, sheetAndAdditionalWarehouse);
                    // Raised with the AfterImport source, so the handler reacts as it would after
                    // a real import.
                    eventHandler.HandleEvent(TSchDataNotificationSource.eSchDataNotificationSource_AfterImport, event_);
                }
                finally
                {
	                // Runs even when the handler throws, so the owner's import-active flag and the
	                // debug reloading state are always reset.
	                ownerSheet?.SetState_Layer1EngineImportActive(false);
                    DebugAdapter.Instance.SchematicReloadingFinished();
                }
            }
        }

        /// <summary>
        /// This and the remaining members forward directly to SchDataModel.Instance with the same
        /// arguments and results.
        /// </summary>
        public bool ImportObject(ISchDataObject obj, string filePath, TSerializerType serializerType, 
            TFileFormatVersion version, IDataModelEventHandler eventHandler, out string errorMessage)
        {
            return SchDataModel.Instance.ImportObject(obj, filePath, serializerType, version, eventHandler, out errorMessage);
        }

        public bool ExportObject(ISchDataObject obj, string filePath, TSerializerType serializerType, 
            TFileFormatVersion version, IDataModelEventHandler eventHandler, out string errorMessage)
        {
            return SchDataModel.Instance.ExportObject(obj, filePath, serializerType, version, eventHandler, out errorMessage);
        }

        public ILibCompInfoReader GetComponentInfoReader(string libraryFilePath, int multiPartNamingMethod)
        {
            return SchDataModel.Instance.GetComponentInfoReader(libraryFilePath, multiPartNamingMethod);
        }

        public ILibCompFullInfoReader GetComponentFullInfoReader(string libraryFilePath, int multiPartNamingMethod)
        {
            return SchDataModel.Instance.GetComponentFullInfoReader(libraryFilePath, multiPartNamingMethod);
        }

        public bool ImportComponent(string libraryFilePath, string libraryReference, TSerializerType serializerType, 
            TFileFormatVersion version, IDataModelEventHandler eventHandler, out ISchDataComponent component, 
            out string errorMessage)
        {
            return SchDataModel.Instance.ImportComponent(
                libraryFilePath, libraryReference, serializerType, version, eventHandler, out component, out errorMessage);
        }

        public void SetHelper(ISchDataModelHelper helper)
        {
            SchDataModel.Instance.SetHelper(helper);
        }

        public void SetPrintedPageSize(int x, int y, int w, int h)
        {
            SchDataModel.Instance.SetPrintedPageSize(x, y, w, h);
        }

        public bool GetImagePrintSizeAndPos(int orgW, int orgH, int printW, int printH, int printX, int printY, out int x, out int y, out int w, out int h)
        {
            return SchDataModel.Instance.GetImagePrintSizeAndPos(orgW, orgH, printW, printH, printX, printY, out x, out y, out w, out h);
        }

        #endregion
    }
}
