using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.DataModel.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using NLog;
using RT_SchDataModel;

namespace Melnotro.Sch.Core.Model.ConsistencyStrategy
{
    /// <summary>
    /// Keeps a sheet's unique ids out of the project and schematic generators so new ids never
    /// collide with ones already on the sheet.
    /// </summary>
    public static class UniqueIdUtils
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static void CleanupUniqueIds(ProjectData project, SchematicData schematic)
        {
            // Builds the generators for this schematic from the project's generator and file path,
            // then delegates to the provider overload.
            var uniqueIdGenProvider = ProjectUtils.ProjectUtils.GetIdGeneratorsProvider(schematic, project.IdGenerator, project.ProjectFilePath);
            CleanupUniqueIds(uniqueIdGenProvider, schematic);
        }

        /// <remarks>
        /// This is similar to the IdGenerator's SyncWithExisting that DxpEmbedder uses, but that one resets the generator
        /// completely (which is not desirable in Core, since generators must be available to SchEmbedders).
        /// The internal SyncWithExisting here excludes UniqueIDs found recursively on the designated <paramref name="schematic"/>.
        /// </remarks>>
        public static void CleanupUniqueIds(IUniqueIdGeneratorsProvider generatorsProvider, SchematicData schematic)
        {
            var schDataSheet = schematic.SchData;
            var projectScopeGenerator = generatorsProvider.ProjectScopeGenerator;

            // The sheet's own id lives at project scope, unlike its children, whose ids are
            // excluded at schematic scope.
            projectScopeGenerator.ExcludeUniqueId(schDataSheet.GetUniqueId());

            var children = GetAllChildrenOfSchData(schDataSheet).ToList();

            var schematicScopeGenerator = generatorsProvider.SchematicScopeGenerator;
            // Parameters are left out here and handed to the unmanaged exclusion below, so each
            // child is excluded exactly once.
            schematicScopeGenerator.ExcludeUniqueIds(
                children
                    .Where(childDataObject => !(childDataObject is ISchDataParameter))
                    .Select(childDataObject => childDataObject.GetUniqueId()));

            schematicScopeGenerator.ExcludeUnmanagedUniqueIds(
                children.Where(childDataObject => childDataObject is ISchDataParameter));

            // Runs last, after all ids on the sheet are excluded, so mapping cleanup sees the
            // final generator state.
            CleanupUniqueIdsMappingsIfRequired(schematicScopeGenerator, schematic);
        }

        /// <summary>
        /// Forces to clean IDs mappings for specific case of devicesheets opens older project
        /// when it have unknown UNIQUEID
        /// it would generate mappings for its parameters for connect to currect library component
        /// But the device sheet gots to document manager after unique id stategy applied
        /// </summary>
        /// <param name="schematicScopeGenerator"></param>
        /// <param name="schematic"></param>
        private static void CleanupUniqueIdsMappingsIfRequired(IUniqueIdGenerator schematicScopeGenerator, SchematicData schematic)
        {
            var schematicMappingInfos = schematic.UniqueIdMappingInfos;
            // With no mapping infos, skips taking the generator lock.
            if (schematicMappingInfos.Count != 0)
            {
                // The whole loop runs under the generator lock, so lookups and exclusions cannot
                // interleave with other generator use.
                schematicScopeGenerator.LockAndExecute(() =>
                {
                    foreach (var info in schematicMappingInfos)
                    {
                        string schHandle;
                        // Mappings the generator no longer knows are skipped without error.
                        if (schematicScopeGenerator.TryGetSchHandleByUniqueIdMapping(info.NewUniqueId, out schHandle))
                        {
                            schematicScopeGenerator.ExcludeUniqueIdMapping(schHandle);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Lazily yields every descendant that needs a handle, depth first, covering both indexed
        /// children and field objects.
        /// </summary>
        public static IEnumerable<ISchDataObject> GetAllChildrenOfSchData(this ISchDataContainer dataContainer, bool ignoreParameters = false)
        {
            // Count() is evaluated again on every pass, so the container should not change while
            // this is enumerated.
            for (var index = 0; index < dataContainer.Count(); index++)
            {
                foreach (var subChildDataObject in GetChildrenOfDataObject(dataContainer.GetAt(index)))
                {
                    yield return subChildDataObject;
                }
            }

            foreach (var fieldObject in dataContainer.GetFieldObjects())
            {
                foreach (var subChildDataObject in GetChildrenOfDataObject(fieldObject))
                {
                    yield return subChildDataObject;
                }
            }

            IEnumerable<ISchDataObject> GetChildrenOfDataObject(ISchDataObject childDataObject)
            {
                // An object that needs no handle is dropped together with its whole subtree, even
                // if some of its children do need handles.
                if (childDataObject.HandleNeeded())
                {
                    // ignoreParameters hides only the parameter itself; a parameter that is also a
                    // container still has its children walked.
                    if (!ignoreParameters || !(childDataObject is ISchDataParameter))
                    {
                        yield return childDataObject;
                    }

                    if (childDataObject is ISchDataContainer container)
                    {
                        foreach (var subChildDataObject in GetAllChildrenOfSchData(container, ignoreParameters))
                        {
                            yield return subChildDataObject;
                        }
                    }
                }
            }
        }

        public static bool HasAnyUniqueIdFixOccurred(ISchematicsCollection schematics)
        {
            // True as soon as one schematic holds mapping infos; the rest are not scanned.
            return GetSchematicsWithUniqueIdMappingInfos(schematics).Any();
        }

        public static void RegisterAndClearAllUniqueIdMappingInfos(ISchematicsCollection schematics
            , IProjectContainer projectContainer, int projectVersion)
        {
            // Note: for the signature <film path, mapping info as immutable list>
            //       because after it transferred to another thread it is changed/accessed by another thread as well
            var mappingInfosMap = new List<(int projectVersion, string schematicFilePath, IReadOnlyList<UniqueIdMappingInfo> mappingInfos)>();
            // GetSchematicsWithUniqueIdMappingInfos is lazy, and the loop body replaces
            // UniqueIdMappingInfos on the item just yielded, so each schematic is checked before
            // it is cleared.
            foreach (var schematicData in GetSchematicsWithUniqueIdMappingInfos(schematics))
            {
                // The list itself is captured before the reset below, so the registered entry
                // keeps the mappings.
                mappingInfosMap.Add((projectVersion, schematicData.GetFilePath(), schematicData.UniqueIdMappingInfos));

                // not needed; just to avoid leaking/clutter
                schematicData.UniqueIdMappingInfos = UniqueIdConsistencyStrategyExt.EmptyMappingInfos;
            }

            // Registered in one call after the loop, so schematics with no mappings add nothing.
            projectContainer.RegisterUniqueIdMappings(mappingInfosMap);
        }

        public static IEnumerable<SchematicData> GetSchematicsWithUniqueIdMappingInfos(ISchematicsCollection schematics)
        {
            foreach (var schematicData in schematics.Values)
            {
                // Only non-empty mapping lists are yielded; empty ones are skipped.
                if (schematicData.UniqueIdMappingInfos.Count != 0)
                {
                    yield return schematicData;
                }
            }
        }

        /// <remarks>
        /// See RegisterGenerateMappingForOldProject for a reviewed code sample
        /// </remarks>>
        public static void RegisterNotificationsRelatedToUniqueIdsFixes(
            ProjectData project, IReadOnlyDictionary<string, IReadOnlyList<UniqueIdMappingInfo>> uniqueIdMappingsMap, IProjectContainer projectContainer)
        {
            // Read once so every notification below is tied to the same project version.
            var projectVersion = project.Version;
            foreach (var uniqueIdMappingInfo in uniqueIdMappingsMap)
            {
                var schematicDataPath = uniqueIdMappingInfo.Key;
                var schematicData = project.GetSchematicByPath(schematicDataPath);

                // Paths no longer in the project are skipped without error.
                if (schematicData == null)
                {
                    continue;
                }

                if (!schematicData.IsDeviceSheet)
                {
                    // We set the schematic document mapping for UniqueIds in TextDocumentsCache.
                    // We can't set it earlier, since the ISchDataSheet needs to exist in both normal schematics and DeviceSheets
                    continue;
                }

                // apply changes to DeviceSheet's pre-compiled mapping as well

                // all mappings are available by unmanaged id generator
                // (thus only ISchDataParameters and ISchDataSheet are possible atm)
                var mappingInfos = uniqueIdMappingInfo.Value;
                foreach (var mappingInfo in mappingInfos)
                {
                    // Master component mappings get no pre-compile notification here.
                    if (mappingInfo.ObjectType == Rt_Schematic.TObjectId.eMasterComp)
                    {
                        continue;
                    }

                    var uniqueIdMapping = mappingInfo.NewUniqueId;
                    // schHandle and uniqueIdMapping are captured by the closure below, which runs
                    // later at pre-compile time.
                    if (schematicData.IdGenerator.TryGetSchHandleByUniqueIdMapping(uniqueIdMapping, out var schHandle))
                    {
                        projectContainer.RegisterCompilationNotification(() =>
                        {
                            // OriginalProject is read when the notification runs, and a null
                            // project makes it do nothing.
                            projectContainer.OriginalProject?.DM_AddOrSetUniqueIdMapping(schHandle, uniqueIdMapping);
                        }, projectVersion, CompileNotificationType.ePreCompile, ActionId.eCommonAction);
                        Logger.Info("Notification registered: Connect SchHandle = {0} from DeviceSheet {1} with its UniqueIdMapping = {2}", 
                            schHandle, schematicData.GetFileName(), uniqueIdMapping);
                    }
                    else
                    {
                        // A mapping with no matching generator entry stops the whole method, so
                        // notifications already registered for earlier entries stay.
                        throw new InvalidOperationException("UniqueIdMappingInfo can't exist in SchematicData without an equivalent in related IUniqueIdGenerator.");
                    }

                }
            }
        }
    }
}
