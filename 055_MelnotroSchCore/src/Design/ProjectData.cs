/*
 * ProjectData holds a project's schematics in a SchematicsCollection that is replaced by the
 * collection each Add, Remove or Rename returns, and every replacement is registered again with
 * IProjectReference. Lookups walk every schematic in turn and return the first hit or stream all
 * matches lazily. Each add, remove or rename bumps Version and keeps the sheet cache,
 * ObjectsCollector, FileVersionInfoManager and the custom harness map in step. Most public
 * mutators take schematicsSynchObject and then call SchematicsContentChanged. That call reconciles
 * device/managed sheets with the project's document options and repairs unique ids. The two copy
 * constructors build detached projects whose Owner is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.FileVersionInfo;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.ProjectUtils.DataFile;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Core.Performance;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Core.Design
{
    /// <summary>
    /// Owned instances reach their container through Owner, which supplies project options, load
    /// state and compile notifications.
    /// </summary>
    public class ProjectData : CoreObject, IUpdateSchematicData, ISingleHarnessDefinitionsProvider
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public ProjectScopeObjectsCollector ObjectsCollector { get; } = new ProjectScopeObjectsCollector();
        /// <summary>
        /// Never edited in place: UpdateSchematics assigns the new collection, so Schematics
        /// returns whichever instance is current when it is read.
        /// </summary>
        private Design.Project.SchematicsCollection schematics;
        public IProjectContainer Owner { get; }
        /// <summary>
        /// Keyed by custom harness file path, case-insensitively in the main constructor. Every
        /// change builds an edited copy through CopyCustomHarnessDefinitionsMapToEdit and assigns
        /// it back, followed by HarnessDefinitions.RefreshHarnessDefinitions.
        /// </summary>
        private IReadOnlyDictionary<string /*customHarnessFilePath*/, CustomHarnessDefinitionsStatic> customHarnessDefinitionsMap;
        public ProjectHarnessDefinitionsStatic HarnessDefinitions { get; }
        public ProjectSynchronization Synchronization { get; }
        public IIdGenerator IdGenerator { get; }
        /// <summary>
        /// Filled by the ProjectContentChanged overload, where a later entry for the same symbol
        /// path overwrites an earlier one. It is passed to DeviceManagedSheetsAnalyzer, and entries
        /// the analyzer reports are dropped afterwards.
        /// </summary>
        private readonly Dictionary<string /*managedSheetSymbolFilePath*/, ManagedSheetSymbolInfo> managedSheetSymbolsUpdates;
        /// <summary>
        /// Starts at 1 and rises by one in ProjectDataChanged on each add, remove or rename.
        /// Compilation notifications and unique-id mapping registration are tagged with the current
        /// value.
        /// </summary>
        public int Version { get; private set; } = 1;
        /// <summary>
        /// Held by the public add, update, remove, rename and content-change methods so that the
        /// collection swap and the follow-up analysis run as one step.
        /// </summary>
        private readonly object schematicsSynchObject = new object();

        public string ProjectFilePath { get; private set; }
        public ProjectDocumentsOrder ProjectDocumentsOrder { get; private set; }
        public ProjectSpecialStringResolver SpecialStringResolver { get; private set; }
        public ProjectContentTracker ProjectContentTracker { get; }
        public Interfaces.ISchematicsCollection Schematics => schematics;
        public FileVersionInfoManager FileVersionInfoManager { get; }

        /// <summary>
        /// Read during content analysis to reload device/managed sheets from disk, so it must be
        /// set before that analysis needs to reload a sheet.
        /// </summary>
        public ISheetContentLoader SheetContentLoader { get; set; }

        public static void Init()
        {
        }

        /// <summary>
        /// Creates a fresh Layer2Id and empty state. HarnessDefinitions, FileVersionInfoManager and
        /// ProjectContentTracker receive this instance while the constructor is still running.
        /// </summary>
        public ProjectData(IIdGenerator idGenerator, IProjectContainer owner, string projectFilePath) : base(Layer2Base.Design.Layer2Id.Create())
        {
            Owner = owner;
            Synchronization = new ProjectSynchronization();

            ProjectFilePath = projectFilePath;
            IdGenerator = idGenerator;
            schematics = new Design.Project.SchematicsCollection();
            customHarnessDefinitionsMap = new Dictionary<string, CustomHarnessDefinitionsStatic>(StringComparer.OrdinalIgnoreCase);
            FileVersionInfoManager = new FileVersionInfoManager(this);
            ProjectDocumentsOrder = ProjectDocumentsOrder.CreateEmpty();
            HarnessDefinitions = new ProjectHarnessDefinitions(this);
            SpecialStringResolver = new ProjectSpecialStringResolver(projectFilePath);
            ProjectContentTracker = new ProjectContentTracker(this);
            managedSheetSymbolsUpdates = new Dictionary<string, ManagedSheetSymbolInfo>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps the source's Id and Version and deep-copies each schematic through CopySchematic,
        /// registering it with ObjectsCollector. It shares Synchronization, IdGenerator, document
        /// order, resolver and content tracker with the source. HarnessDefinitions becomes a static
        /// snapshot of the source's definitions, and Owner is null, so code paths that read Owner
        /// need an owned instance.
        /// </summary>
        public ProjectData(ProjectData project, ProjectCopyOptions copyOptions) : base(project.Id)
        {
            var schematicList = new List<SchematicData>();
            foreach (var schematicData in project.schematics.Values)
            {
                var schematicCopy = ProjectUtils.ProjectUtils.CopySchematic(this, schematicData, copyOptions);
                schematicList.Add(schematicCopy);
                ObjectsCollector.AddedSchematic(schematicCopy);
            }
            schematics = new Design.Project.SchematicsCollection(schematicList);

            customHarnessDefinitionsMap = ProjectUtils.ProjectUtils.CopyCustomHarnessDefinitionsMap(project.customHarnessDefinitionsMap, false);

            Owner = null;
            Synchronization = project.Synchronization;

            ProjectFilePath = project.ProjectFilePath;
            IdGenerator = project.IdGenerator;
            Version = project.Version;
            ProjectDocumentsOrder = project.ProjectDocumentsOrder;
            HarnessDefinitions = new ProjectHarnessDefinitionsStatic(project.HarnessDefinitions.HarnessDefs);
            SpecialStringResolver = project.SpecialStringResolver;
            ProjectContentTracker = project.ProjectContentTracker;
        }

        /// <summary>
        /// Builds a one-schematic project with a new Id, its own Synchronization, an empty document
        /// order and Version 1. It borrows the path, IdGenerator, resolver and tracker from the
        /// given project.
        /// </summary>
        protected ProjectData(SchematicData schematic, ProjectData project, ProjectCopyOptions copyOptions) : base(Layer2Base.Design.Layer2Id.Create())
        {
            var schematicCopy = ProjectUtils.ProjectUtils.CopySchematic(this, schematic, copyOptions);
            schematics = new Design.Project.SchematicsCollection(new List<SchematicData> { schematicCopy });
            ObjectsCollector.AddedSchematic(schematicCopy);

            customHarnessDefinitionsMap = ProjectUtils.ProjectUtils.CopyCustomHarnessDefinitionsMap(project.customHarnessDefinitionsMap, false);

            Owner = null;
            Synchronization = new ProjectSynchronization();

            ProjectFilePath = project.ProjectFilePath;
            IdGenerator = project.IdGenerator;
            ProjectDocumentsOrder = ProjectDocumentsOrder.CreateEmpty();
            HarnessDefinitions = new ProjectHarnessDefinitionsStatic(project.HarnessDefinitions.HarnessDefs);
            SpecialStringResolver = project.SpecialStringResolver;
            ProjectContentTracker = project.ProjectContentTracker;
        }

        /// <summary>
        /// ToDictionary throws if two schematics in the collection share an Id.
        /// </summary>
        public IReadOnlyDictionary<Layer2Base.Design.Layer2Id, string> GetSchematicIdToFilePath()
        {
            return schematics.Values.ToDictionary(schematic => schematic.Id, schematic => schematic.GetFilePath());
        }

        public SchematicData GetSchematic(Layer2Base.Design.Layer2Id schematicId)
        {
            return schematics.Get(schematicId);
        }
        /// <summary>
        /// Linear scan comparing full paths case-insensitively; returns null when no schematic
        /// matches.
        /// </summary>
        public SchematicData GetSchematicByPath(string documentFullPath)
        {
            return schematics.Values.FirstOrDefault(sch => sch.GetFilePath().Equals(documentFullPath, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Asks each schematic in collection order and returns the first non-null result, or null
        /// when none has the id.
        /// </summary>
        public CoreObject GetCoreObject(Layer2Base.Design.Layer2Id coreObjectId)
        {
            foreach (var schDataRootComponent in schematics.Values)
            {
                var coreObject = schDataRootComponent.GetCoreObject(coreObjectId);
                if (coreObject != null)
                {
                    return coreObject;
                }
            }
            return null;
        }
        /// <summary>
        /// Lazy: the schematics field is read once when enumeration starts, so a collection swapped
        /// in mid-enumeration is not seen.
        /// </summary>
        public IEnumerable<T> GetCoreObjectsByType<T>() where T : CoreObject
        {
            foreach (var schematicData in schematics.Values)
            {
                foreach (var coreObject in schematicData.GetCoreObjectsByType<T>())
                {
                    yield return coreObject;
                }
            }
        }
        public SchematicObject GetObject(Layer2Base.Design.Layer2Id schObjectId)
        {
            foreach (var schDataRootComponent in schematics.Values)
            {
                var schematicObject = schDataRootComponent.GetObject(schObjectId);
                if (schematicObject != null)
                {
                    return schematicObject;
                }
            }
            return null;
        }
        public IEnumerable<T> GetObjectsByType<T>() where T : SchematicObject
        {
            foreach (var schematicData in schematics.Values)
            {
                foreach (var schematicObject in schematicData.GetObjectsByType<T>())
                {
                    yield return schematicObject;
                }
            }
        }
        public IEnumerable<ConnectionLink> GetConnectionLinksByType(ConnectionType connectionsType)
        {
            foreach (var schematicData in schematics.Values)
            {
                foreach (var connectionLink in schematicData.GetConnectionLinksByType(connectionsType))
                {
                    yield return connectionLink;
                }
            }
        }
        /// <summary>
        /// Returns only the core objects that implement ITraceObject, schematic by schematic.
        /// </summary>
        public IEnumerable<ITraceObject> GetTraceObjects()
        {
            foreach (var schematicData in schematics.Values)
            {
                foreach (var coreObject in schematicData.GetCoreObjects())
                {
                    if (coreObject is ITraceObject traceObject)
                    {
                        yield return traceObject;
                    }
                }
            }
        }
        public void ProjectDataChanged()
        {
            ++Version;
        }

        /// <summary>
        /// Wraps the path-to-position map in a new ProjectDocumentsOrder and replaces the current
        /// order.
        /// </summary>
        public void UpdateProjectDocumentsOrder(IReadOnlyDictionary<string, int> positionsMap)
        {
            UpdateProjectDocumentsOrder(new ProjectDocumentsOrder(positionsMap));
        }

        /// <summary>
        /// The cache rename and the project unregistration both need the old ProjectFilePath, so
        /// the field and the resolver are updated only after those calls.
        /// </summary>
        public void SetProjectFilePath(string newProjectFilePath)
        {
            SchDataModel2.Instance.RenameProjectOfSheetsInCache(schematics.GetFilesPaths(), ProjectFilePath, newProjectFilePath);
            var projectReference = IoCProvider.Resolve<IProjectReference>();
            projectReference.UnregisterProject(ProjectFilePath);
            projectReference.RegisterProject(newProjectFilePath, schematics);

            ProjectFilePath = newProjectFilePath;
            SpecialStringResolver = new ProjectSpecialStringResolver(newProjectFilePath);
        }

        /// <summary>
        /// Passing true runs device/managed sheet analysis even while Owner reports the project as
        /// not loaded.
        /// </summary>
        public void ProjectContentChanged(bool forceProjectContentAnalyze = false)
        {
            lock (schematicsSynchObject)
            {
                ProjectContentChangedInternal(forceProjectContentAnalyze);
            }
        }

        public void ProjectContentChanged(IEnumerable<KeyValuePair<string, ManagedSheetSymbolInfo>> managedSheetSymbolsUpdatesToAdd)
        {
            lock (schematicsSynchObject)
            {
                foreach (var pair in managedSheetSymbolsUpdatesToAdd)
                {
                    managedSheetSymbolsUpdates[pair.Key] = pair.Value;
                }
                ProjectContentChangedInternal();
            }
        }

        /// <summary>
        /// Analysis runs only for a loaded project unless forced. The unique-id check runs on every
        /// call, and any detected fix is applied to the whole project and then registered under the
        /// current Version.
        /// </summary>
        private void ProjectContentChangedInternal(bool forceProjectContentAnalyze = false)
        {
            if (Owner.IsProjectLoaded || forceProjectContentAnalyze)
            {
                ProjectContentAnalyze();
            }

            if (UniqueIdUtils.HasAnyUniqueIdFixOccurred(schematics))
            {
                UniqueIdConsistencyStrategyExt.FixUniqueIdsAndIds(this);
                UniqueIdUtils.RegisterAndClearAllUniqueIdMappingInfos(schematics, Owner, Version);
            }
        }

        /// <summary>
        /// Device folders combine project and global settings, while managed folders come from the
        /// project only. The analyzer returns which schematics to remove and add, and which managed
        /// symbol updates are consumed.
        /// </summary>
        private void ProjectContentAnalyze()
        {
            var projectOptions = Owner.ProjectOptions;

            var deviceFolders = projectOptions.DeviceSheetsFolders.Concat(IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.DeviceSheetsFolders).ToList();
            var managedFolders = projectOptions.ManageSheetFolders;

            var documentsOptions = projectOptions.DocumentsOptions.GetAll();

            DeviceManagedSheetsAnalyzer.Analyze(schematics, deviceFolders, managedFolders, managedSheetSymbolsUpdates, SheetContentLoader, documentsOptions, ProjectFilePath,
                out var documentsToRemove, out var documentsToAdd, out IReadOnlyList<string> managedSymbolFilePathsToRemove);

            // Local lazy copy of the document options: it is built on the first change only. If
            // nothing changes, newDocumentsOptions stays null and ProjectOptions is left as it
            // was.
            DocumentsOptions newDocumentsOptions = null;
            DocumentsOptions NewDocumentsOptions()
            {
                if (newDocumentsOptions == null)
                {
                    var newDocumentsOptionsMap = new Dictionary<string, DocumentOptions>(StringComparer.OrdinalIgnoreCase);
                    documentsOptions.ForEach(documentOptions => newDocumentsOptionsMap.Add(documentOptions.DocumentFullPath, new DocumentOptions(documentOptions)));

                    newDocumentsOptions = new DocumentsOptions(newDocumentsOptionsMap);
                }
                return newDocumentsOptions;
            }

            foreach (var documentToRemove in documentsToRemove)
            {
                // Removal counts as a real removal (isUpdate false), so file version info is
                // dropped and a custom harness entry may be added for the sheet's harness path.
                RemoveSchematicInternal(documentToRemove);

                var documentToRemoveFilePath = documentToRemove.GetFilePath();
                SendInfoAboutRemovedDeviceManagedSheets(documentToRemoveFilePath);

                NewDocumentsOptions().Remove(documentToRemoveFilePath);
            }

            foreach (var documentToAdd in documentsToAdd)
            {
                // Skipped when a schematic with the same name is already present. New sheets are
                // rebuilt first so that their unique ids fit this project.
                if (schematics.Get(documentToAdd.GetName()) == null)
                {
                    var deviceManagedSheetFixed = CreateFixedVersionOfDeviceManagedSheet(documentToAdd);
                    AddSchematicInternal(deviceManagedSheetFixed);

                    NewDocumentsOptions().GetOrAdd(deviceManagedSheetFixed.GetFilePath()).IsDeviceSheet = true;
                }
            }

            // Walks the original options snapshot. A device entry for a schematic no longer in the
            // project triggers a removal notice and loses its option. A device harness entry is
            // dropped when no schematic's harness path equals it.
            foreach (var documentOptions in documentsOptions.Where(documentOptions => documentOptions.IsDeviceSheet))
            {
                var deviceManagedSheetFilePath = documentOptions.DocumentFullPath;
                if (deviceManagedSheetFilePath.IsSchematicDocument() && GetSchematicByPath(deviceManagedSheetFilePath) == null)
                {
                    SendInfoAboutRemovedDeviceManagedSheets(deviceManagedSheetFilePath);
                    NewDocumentsOptions().Remove(deviceManagedSheetFilePath);
                }
                else if (deviceManagedSheetFilePath.IsHarnessFile() && schematics.Values.All(sch => !sch.GetFilePath().ChangeToHarnessFilePath().Equals(deviceManagedSheetFilePath, StringComparison.OrdinalIgnoreCase)))
                {
                    NewDocumentsOptions().Remove(deviceManagedSheetFilePath);
                }
            }
            
            if (newDocumentsOptions != null)
            {
                // ProjectOptions is replaced as a whole with the edited copy rather than mutated.
                Owner.ProjectOptions = Owner.ProjectOptions.UpdateDocumentsOptions(newDocumentsOptions);
            }

            // Symbol updates the analyzer has consumed are cleared so that later analyses do not
            // apply them again.
            foreach (var managedSymbolFilePath in managedSymbolFilePathsToRemove)
            {
                managedSheetSymbolsUpdates.Remove(managedSymbolFilePath);
            }
        }

        /// <summary>
        /// The callback is deferred to post-compile and tagged with the current Version. When
        /// Owner.OriginalProject is null, the callback does nothing.
        /// </summary>
        private void SendInfoAboutRemovedDeviceManagedSheets(string removedDeviceManagedSheetFilePath)
        {
            Owner.RegisterCompilationNotification(() =>
            {
                Owner.OriginalProject?.DM_DeviceSheetRemoved(removedDeviceManagedSheetFilePath);
            }, Version, CompileNotificationType.ePostCompile, ActionId.eCommonAction);
            Logger.Info("Notification registered: Device/Managed Sheet '{0}' removed from project", removedDeviceManagedSheetFilePath);
        }

        /// <summary>
        /// A sheet with unique-id mapping infos is reloaded from disk through SheetContentLoader,
        /// and the incoming RevisionGuid is kept if the loaded one differs. With zero mapping
        /// infos, or if loading fails, the sheet is rebuilt from its own SchData after
        /// FixUniqueIdsIfRequired. That rebuilt sheet is marked as a device sheet and carries the
        /// original RevisionGuid and the new mapping infos.
        /// </summary>
        private SchematicData CreateFixedVersionOfDeviceManagedSheet(SchematicData deviceManagedSheet)
        {
            SchematicData fixedDeviceManagedSheet = null;
            var deviceManagedSheetFilePath = deviceManagedSheet.GetFilePath();
            var deviceManagedSheetDocumentUniqueId = this.GetDocumentUniqueIdFromProject(deviceManagedSheetFilePath);

            if (deviceManagedSheet.UniqueIdMappingInfos.Count > 0)
            {
                var documentContent = SheetContentLoader.LoadSheet(deviceManagedSheetFilePath, deviceManagedSheetDocumentUniqueId, IdGenerator);
                if (documentContent.Loaded)
                {
                    fixedDeviceManagedSheet = documentContent.Schematic;
                    if (!fixedDeviceManagedSheet.RevisionGuid.Equals(deviceManagedSheet.RevisionGuid, StringComparison.OrdinalIgnoreCase))
                    {
                        Logger.Warn("Revision GUID stored in Device/Managed Sheet {0} is incorrect and will be corrected.", deviceManagedSheetFilePath);
                        fixedDeviceManagedSheet.RevisionGuid = deviceManagedSheet.RevisionGuid;
                    }
                }
            }

            if (fixedDeviceManagedSheet == null)
            {
                var schDataSheet = deviceManagedSheet.SchData;
                var uniqueIdMappingInfos = UniqueIdConsistencyStrategyExt.FixUniqueIdsIfRequired((SchDataSheet)schDataSheet, IdGenerator, new FixUniqueIdsContext(deviceManagedSheetFilePath, deviceManagedSheetDocumentUniqueId));

                fixedDeviceManagedSheet = SchematicBuilder.Build(deviceManagedSheetFilePath, schDataSheet, IdGenerator, deviceManagedSheet.State).GetSchematicData();
                fixedDeviceManagedSheet.IsDeviceSheet = true;
                fixedDeviceManagedSheet.RevisionGuid = deviceManagedSheet.RevisionGuid;
                fixedDeviceManagedSheet.UniqueIdMappingInfos = uniqueIdMappingInfos;
            }

            return fixedDeviceManagedSheet;
        }

        public void UpdateProjectDocumentsOrder(ProjectDocumentsOrder projectDocumentsOrder)
        {
            ProjectDocumentsOrder = projectDocumentsOrder;
        }
        /// <summary>
        /// SchematicsContentChanged runs once after the whole batch, even when every entry was null
        /// or already present.
        /// </summary>
        public void AddSchematicsIfNotExists(List<SchematicData> schematicList)
        {
            lock (schematicsSynchObject)
            {
                foreach (var schematicData in schematicList)
                {
                    AddSchematicIfNotExistsInternal(schematicData);
                }
                SchematicsContentChanged();
            }
        }

        public bool AddSchematicIfNotExists(SchematicData schematic)
        {
            lock (schematicsSynchObject)
            {
                var added = AddSchematicIfNotExistsInternal(schematic);

                if (added)
                {
                    SchematicsContentChanged();
                }

                return added;
            }
        }

        /// <summary>
        /// When a match exists, the incoming data is copied into the existing schematic, which
        /// stays in the collection, and false is returned. Null input also returns false.
        /// </summary>
        private bool AddSchematicIfNotExistsInternal(SchematicData schematic)
        {
            if (schematic == null)
            {
                return false;
            }

            Logger.Debug("(V{3}) Adding SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", schematic.Id, schematic.GetFilePath(), Id, Version);

            if (TryGetMatchingSchematic(schematic, out var schematicMatch))
            {
                schematicMatch.CopyData(schematic);
                return false;
            }

            AddSchematicInternal(schematic);
            return true;
        }

        /// <summary>
        /// Unlike AddSchematicIfNotExists, data flows from the existing match into the incoming
        /// schematic, which then replaces it. The SchDataInstanceId is carried over only when both
        /// share the same SchData reference. The old one is removed as an update, so its file
        /// version info and harness entry are left alone. Null input returns before the lock is
        /// taken.
        /// </summary>
        public void UpdateSchematic(SchematicData schematic)
        {
            if (schematic == null)
            {
                return;
            }

            Logger.Debug("(V{3}) Updating SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", schematic.Id, schematic.GetFilePath(), Id, Version);

            lock (schematicsSynchObject)
            {
                if (TryGetMatchingSchematic(schematic, out var schematicMatch))
                {
                    schematic.CopyData(schematicMatch);

                    if (schematic.SchData == schematicMatch.SchData)
                    {
                        schematic.SchDataInstanceId = schematicMatch.SchDataInstanceId;
                    }

                    RemoveSchematicInternal(schematicMatch, true);
                }

                AddSchematicInternal(schematic);
                SchematicsContentChanged();
            }
        }

        /// <summary>
        /// Matches by Id first, then by name with an equal path ignoring case. For example, a
        /// same-named sheet in another folder leaves matchingSchematic non-null but returns false,
        /// so callers read it only when the result is true.
        /// </summary>
        private bool TryGetMatchingSchematic(SchematicData schematic, out SchematicData matchingSchematic)
        {
            var result = false;

            matchingSchematic = schematics.Get(schematic.Id);
            if (matchingSchematic != null)
            {
                result = true;
            }
            else
            {
                matchingSchematic = schematics.Get(schematic.GetName());
                if (matchingSchematic != null && matchingSchematic.GetFilePath().Equals(schematic.GetFilePath(), StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// SchematicsContentChanged runs even when no schematic with that Id was present and false
        /// is returned.
        /// </summary>
        public bool RemoveSchematic(SchematicData schematic)
        {
            if (schematic == null)
            {
                return false;
            }

            Logger.Debug("(V{3}) Removing SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", schematic.Id, schematic.GetFilePath(), Id, Version);

            bool removed;
            lock (schematicsSynchObject)
            {
                removed = RemoveSchematicInternal(schematic);
                SchematicsContentChanged();
            }
            return removed;
        }

        /// <summary>
        /// Every collection swap goes through here so that IProjectReference always holds the
        /// current collection for ProjectFilePath.
        /// </summary>
        private void UpdateSchematics(Design.Project.SchematicsCollection collection)
        {
            schematics = collection;
            IoCProvider.Resolve<IProjectReference>().RegisterProject(ProjectFilePath, collection);
        }

        /// <summary>
        /// Removal is by Id only. The follow-up steps run only when something was removed. Outside
        /// an update, the harness file next to the removed sheet may now need its own custom
        /// definitions entry.
        /// </summary>
        private bool RemoveSchematicInternal(SchematicData schematic, bool isUpdate = false)
        {
            if (schematic == null)
            {
                return false;
            }
            UpdateSchematics(schematics.Remove(schematic.Id, out var removed));

            if (removed)
            {
                SchematicUtils.CleanupAfterSchematic(schematic, this, !isUpdate);
                ProjectDataChanged();
                ObjectsCollector.RemovedSchematic(schematic);
                if (!isUpdate)
                {
                    FileVersionInfoManager.RemoveSchematic(schematic);
                    AddCustomHarnessDefinitionsIfRequired(schematic.GetFilePath().ChangeToHarnessFilePath());
                }
                Logger.Debug("(V{3}) Removed SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", schematic.Id, schematic.GetFilePath(), Id, Version);
            }

            return removed;
        }

        /// <summary>
        /// Order: the schematic is owned and Version bumped before the cache, collection, collector
        /// and file version info learn of it. Finally, any custom harness entry for the sheet's
        /// harness path is dropped, because the sheet now covers that file.
        /// </summary>
        private void AddSchematicInternal(SchematicData schematic)
        {
            if (schematic == null)
            {
                return;
            }

            schematic.SetOwner(this);
            ProjectDataChanged();
            var schematicPath = schematic.GetFilePath();
            SchDataModel2.Instance.AddOrUpdateSheetInCache(schematicPath, ProjectFilePath, schematic.SchData as SchDataSheet);
            UpdateSchematics(schematics.Add(schematic));
            ObjectsCollector.AddedSchematic(schematic);
            FileVersionInfoManager.AddSchematic(schematic);
            RemoveCustomHarnessDefinitionsIfRequired(schematicPath.ChangeToHarnessFilePath());
            Logger.Debug("(V{3}) Added SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", schematic.Id, schematicPath, Id, Version);
        }

        /// <summary>
        /// Unknown ids change nothing, but content analysis still runs. On rename, the old harness
        /// path may gain a custom entry and the new one loses it, mirroring a remove followed by an
        /// add.
        /// </summary>
        public void UpdateSchematicPathAndName(Layer2Base.Design.Layer2Id schematicId, string oldFilePath, string newFilePath)
        {
            lock (schematicsSynchObject)
            {
                if (schematics.Contains(schematicId))
                {
                    ProjectDataChanged();
                    SchDataModel2.Instance.RenameSheetInCache(oldFilePath, newFilePath, ProjectFilePath);
                    IdGenerator.UpdateSchHandleOfSheetUniqueIdMappingIfExists(schematicId.ToString(), oldFilePath, newFilePath);
                    UpdateSchematics(schematics.Rename(schematicId, newFilePath));
                    AddCustomHarnessDefinitionsIfRequired(oldFilePath.ChangeToHarnessFilePath());
                    RemoveCustomHarnessDefinitionsIfRequired(newFilePath.ChangeToHarnessFilePath());
                }
                SchematicsContentChanged();
            }
        }

        /// <summary>
        /// When debug integrity checkers are on, the full project is checked after every schematic
        /// change.
        /// </summary>
        private void SchematicsContentChanged()
        {
            ProjectContentChangedInternal();
            if (DebugAdapter.Instance.IntegrityCheckersEnabled)
            {
                new ProjectIntegrityChecker(this).Check();
            }
        }

        /// <summary>
        /// Rebuilds the custom harness map only when the helper reports that the current paths
        /// differ from the map. It returns true when a new map was assigned.
        /// </summary>
        public bool UpdateCustomHarnessDefinitionsMap()
        {
            lock (schematicsSynchObject)
            {
                var documentsOptions = Owner.ProjectOptions.DocumentsOptions.GetAll();
                var customHarnessFilesPaths = ProjectUtils.ProjectUtils.GetCustomHarnessFilesPaths(documentsOptions, schematics);
                if (ProjectUtils.ProjectUtils.IsUpdateOfCustomHarnessDefinitionsMapRequired(customHarnessFilesPaths, customHarnessDefinitionsMap))
                {
                    customHarnessFilesPaths = ProjectUtils.ProjectUtils.GetCustomHarnessFilesPaths(documentsOptions, schematics);
                    customHarnessDefinitionsMap = ProjectUtils.ProjectUtils.CreateUpdatedCustomHarnessDefinitionsMap(customHarnessFilesPaths, customHarnessDefinitionsMap);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// An entry is added only for a path the project options list and the map does not yet
        /// contain, so repeated calls add at most one entry per path.
        /// </summary>
        private void AddCustomHarnessDefinitionsIfRequired(string possibleCustomHarnessFilePath)
        {
            if (!customHarnessDefinitionsMap.ContainsKey(possibleCustomHarnessFilePath) && Owner.ProjectOptions.DocumentsOptions.Contains(possibleCustomHarnessFilePath))
            {
                var newCustomHarnessDefinitionsMap = customHarnessDefinitionsMap.CopyCustomHarnessDefinitionsMapToEdit(true);
                newCustomHarnessDefinitionsMap.Add(possibleCustomHarnessFilePath, new CustomHarnessDefinitions(possibleCustomHarnessFilePath));
                customHarnessDefinitionsMap = newCustomHarnessDefinitionsMap;
                HarnessDefinitions.RefreshHarnessDefinitions();
            }
        }

        private void RemoveCustomHarnessDefinitionsIfRequired(string possibleCustomHarnessFilePath)
        {
            if (customHarnessDefinitionsMap.ContainsKey(possibleCustomHarnessFilePath))
            {
                var newCustomHarnessDefinitionsMap = customHarnessDefinitionsMap.CopyCustomHarnessDefinitionsMapToEdit(true);
                newCustomHarnessDefinitionsMap.Remove(possibleCustomHarnessFilePath);
                customHarnessDefinitionsMap = newCustomHarnessDefinitionsMap;
                HarnessDefinitions.RefreshHarnessDefinitions();
            }
        }

        /// <summary>
        /// Rebuilds the parameter list, replacing SheetNumber and SheetTotal, with names matched
        /// case-insensitively and values compared with ordinal equality. For example, a SheetNumber
        /// of "2" with an argument of "3" is replaced, but "3" is kept. SetParameters runs only if
        /// at least one value changed. Unknown ids and non-editable device sheets return false.
        /// </summary>
        public bool UpdateSheetNumbering(Layer2Base.Design.Layer2Id schematicId, string sheetNumber, string sheetTotal)
        {
            var isUpdated = false;

            if (schematics.TryGet(schematicId, out var schematic) && SheetNumberCanBeUpdated(schematic))
            {
                var updatedParameters = new List<Parameter>();
                foreach (var parameter in schematic.Parameters)
                {
                    var parameterName = parameter.Name;
                    if (parameterName.Equals("SheetNumber", StringComparison.OrdinalIgnoreCase) && !parameter.Value.Equals(sheetNumber))
                    {
                        var updatedSchDataParameter = parameter.SchData;
                        // The existing parameter's SchData object has its text set before a new
                        // Parameter is built around that object.
                        updatedSchDataParameter.SetText(sheetNumber);
                        var updatedParameter = DataModelUtils.CreateParameter(updatedSchDataParameter, parameterName, sheetNumber, parameter.Description);
                        updatedParameters.Add(updatedParameter);
                        isUpdated = true;
                    }
                    else if (parameterName.Equals("SheetTotal", StringComparison.OrdinalIgnoreCase) && !parameter.Value.Equals(sheetTotal))
                    {
                        var updatedSchDataParameter = parameter.SchData;
                        updatedSchDataParameter.SetText(sheetTotal);
                        var updatedParameter = DataModelUtils.CreateParameter(updatedSchDataParameter, parameterName, sheetTotal, parameter.Description);
                        updatedParameters.Add(updatedParameter);
                        isUpdated = true;
                    }
                    else
                    {
                        updatedParameters.Add(parameter);
                    }
                }

                if (isUpdated)
                {
                    schematic.SetParameters(updatedParameters);
                }
            }

            return isUpdated;
        }

        public bool SheetNumberCanBeUpdated(Layer2Base.Design.Layer2Id schematicId)
        {
            return schematics.TryGet(schematicId, out var schematic) && SheetNumberCanBeUpdated(schematic);
        }

        /// <summary>
        /// Non-device sheets can always be renumbered. Device sheets can be renumbered only when
        /// the global setting allows device sheet editing.
        /// </summary>
        private bool SheetNumberCanBeUpdated(SchematicData schematic)
        {
            return !schematic.IsDeviceSheet || IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings.GetAllowDeviceSheetEditing();
        }

        public IEnumerable<SchematicHarnessDefinitionsStatic> GetSchematicHarnessDefinitions()
        {
            foreach (var schematicData in schematics.Values)
            {
                yield return schematicData.HarnessDefinitions;
            }
        }

        /// <summary>
        /// Returns the current map reference. Later edits assign a new map, so callers must call
        /// again to see them.
        /// </summary>
        public IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> GetCustomHarnessDefinitionsMap()
        {
            return customHarnessDefinitionsMap;
        }

        /// <summary>
        /// An empty keep list removes every sheet of this project from the cache. Otherwise only
        /// paths missing from the list are removed, with matching done case-insensitively by a scan
        /// of the list for each path.
        /// </summary>
        public void Close(ICollection<string> sheetsToKeepInCache)
        {
            ProjectContentTracker.SendStatistics();

            Func<string, bool> predicate = sheetsToKeepInCache.Count == 0 ?
                (schFilePath => true) :
                (schFilePath => !sheetsToKeepInCache.Contains(schFilePath, StringComparer.OrdinalIgnoreCase));

            foreach (var schFilePath in schematics.GetFilesPaths().Where(schFilePath => predicate(schFilePath)))
            {
                SchDataModel2.Instance.RemoveSheetFromCache(schFilePath, ProjectFilePath);
            }
        }
    }
}
