/*
 * Works out how a project's device and managed sheets must change to match the sheet symbols that
 * reference them. The static Analyze builds a one-shot instance that walks every schematic's
 * device and managed sheet symbols and follows each referenced sheet name. Names already in the
 * project are marked as used; missing ones are loaded through a SheetDependencyLoader and walked
 * in turn, so nested references are found too. Sheets are matched by a key made of the sheet name,
 * prefixed by the revision GUID and a backslash when that GUID is non-empty. Existing sheets never
 * marked used are reported for removal, every loaded sheet is reported for adding, and update
 * entries that no symbol matched are reported for removal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Design.Project;
using Melnotro.Sch.Core.ProjectUtils.DataFile;
using Melnotro.Sch.Data.Project.Interfaces;
using Rt_Schematic;
using LogManager = NLog.LogManager;
using Logger = NLog.Logger;

namespace Melnotro.Sch.Core.ProjectUtils
{
    public class DeviceManagedSheetsAnalyzer
    {
        /// <summary>
        /// Shared empty results returned when there is nothing to report, so those cases allocate
        /// nothing.
        /// </summary>
        private static readonly IReadOnlyList<SchematicData> EmptyDeviceManagedSheets = new List<SchematicData>();
        private static readonly IReadOnlyDictionary<string, SchematicData> EmptyDeviceManagedSheetsMap = new Dictionary<string, SchematicData>(StringComparer.OrdinalIgnoreCase);
        private static readonly IReadOnlyList<string> EmptyManagedSheetSymbolsUpdatesKeys = new List<string>();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly SchematicsCollection schematics;
        /// <summary>
        /// Folders searched when a device sheet symbol names a sheet that is not yet in the
        /// project.
        /// </summary>
        private readonly IReadOnlyList<SheetFolderInfo> deviceSheetsPaths; 
        /// <summary>
        /// Folders searched for managed sheets; GetManagedSheetsPathsToUse narrows them to a
        /// revision subfolder when a revision GUID is known.
        /// </summary>
        private readonly IReadOnlyList<SheetFolderInfo> managedSheetsPaths; 
        /// <summary>
        /// Overrides for managed sheet symbols, keyed by the symbol's own revision GUID; a matching
        /// entry replaces both the sheet names and the revision GUID that the symbol stores.
        /// </summary>
        private readonly IReadOnlyDictionary<string, ManagedSheetSymbolInfo> managedSheetSymbolsUpdates;

        private readonly SheetDependencyLoader sheetDependencyLoader;
        /// <summary>
        /// Device and managed sheets that exist before the walk, keyed by the name-with-revision
        /// key and compared case-insensitively.
        /// </summary>
        private readonly IReadOnlyDictionary<string, SchematicData> currentDeviceManagedSheetsMap;
        /// <summary>
        /// Starts as every key of currentDeviceManagedSheetsMap and loses each key a symbol
        /// references, so whatever is left after the walk is unreferenced.
        /// </summary>
        private readonly HashSet<string> unusedDeviceManagedSheetsNames;
        /// <summary>
        /// Starts as every update key and loses each key that matches a symbol's revision GUID; the
        /// leftovers are reported as stale.
        /// </summary>
        private readonly HashSet<string> unusedManagedSheetSymbolsUpdatesKeys;

        public static void Init()
        {

        }

        private DeviceManagedSheetsAnalyzer(SchematicsCollection schematics,
                                            IReadOnlyList<SheetFolderInfo> deviceSheetsPaths,
                                            IReadOnlyList<SheetFolderInfo> managedSheetsPaths,
                                            IReadOnlyDictionary<string, ManagedSheetSymbolInfo> managedSheetSymbolsUpdates,
                                            ISheetContentLoader sheetContentLoader,
                                            IReadOnlyCollection<IDocumentOptions> documentsOptions,
                                            string projectFilePath)
        {
            this.schematics = schematics;
            this.deviceSheetsPaths = deviceSheetsPaths;
            this.managedSheetsPaths = managedSheetsPaths;
            this.managedSheetSymbolsUpdates = managedSheetSymbolsUpdates;

            this.sheetDependencyLoader = new SheetDependencyLoader(sheetContentLoader, documentsOptions, projectFilePath);

            // The existing-sheet snapshot and both "unused" sets are built here, before the walk
            // starts, because AnalyzeSingleSchematic only ever removes from the sets.
            currentDeviceManagedSheetsMap = GetCurrentDeviceManagedSheetsMap(schematics);
            unusedDeviceManagedSheetsNames = new HashSet<string>(currentDeviceManagedSheetsMap.Keys);
            unusedManagedSheetSymbolsUpdatesKeys = new HashSet<string>(managedSheetSymbolsUpdates.Keys);
        }

        /// <summary>
        /// Keys each device sheet by its name, or by "revisionGuid\name" when the stored GUID is
        /// non-empty; for example GUID "G" and name "A" give "G\A". The dictionary is created only
        /// once a device sheet is found.
        /// </summary>
        private static IReadOnlyDictionary<string, SchematicData> GetCurrentDeviceManagedSheetsMap(SchematicsCollection schematics)
        {
            Dictionary<string, SchematicData> deviceManagedSheetsMap = null;
            foreach (var deviceManagedSheet in schematics.Values.Where(sch => sch.IsDeviceSheet))
            {
                if (deviceManagedSheetsMap == null)
                {
                    deviceManagedSheetsMap = new Dictionary<string, SchematicData>(StringComparer.OrdinalIgnoreCase);
                }

                var deviceManagedSheetName = deviceManagedSheet.GetName();
                var revisionGuid = deviceManagedSheet.RevisionGuid;
                var deviceManagedSheetNameWithRevisionGuid = revisionGuid.Length == 0 ? deviceManagedSheetName : revisionGuid + "\\" + deviceManagedSheetName;
                // On a duplicate key the first sheet wins and later ones are ignored, so they can
                // never be reported for removal.
                if (!deviceManagedSheetsMap.ContainsKey(deviceManagedSheetNameWithRevisionGuid))
                {
                    deviceManagedSheetsMap.Add(deviceManagedSheetNameWithRevisionGuid, deviceManagedSheet);
                }
            }

            return deviceManagedSheetsMap ?? EmptyDeviceManagedSheetsMap;
        }

        /// <summary>
        /// Entry point. Each call runs on a fresh instance, so no state carries over between
        /// analyses; the three results come back through the out parameters.
        /// </summary>
        public static void Analyze(SchematicsCollection schematics,
                                   IReadOnlyList<SheetFolderInfo> deviceSheetsPaths,
                                   IReadOnlyList<SheetFolderInfo> managedSheetsPaths,
                                   IReadOnlyDictionary<string, ManagedSheetSymbolInfo> managedSheetSymbolsUpdates, 
                                   ISheetContentLoader sheetContentLoader,
                                   IReadOnlyCollection<IDocumentOptions> documentsOptions,
                                   string projectFilePath,
                                   out IReadOnlyList<SchematicData> deviceManagedSheetsToRemove,
                                   out IReadOnlyList<SchematicData> deviceManagedSheetsToAdd,
                                   out IReadOnlyList<string> managedSheetSymbolsUpdatesToRemoveKeys)
        {
            new DeviceManagedSheetsAnalyzer(schematics, deviceSheetsPaths, managedSheetsPaths,
                                            managedSheetSymbolsUpdates, sheetContentLoader,
                                            documentsOptions, projectFilePath)
            .Analyze(out deviceManagedSheetsToRemove,
                     out deviceManagedSheetsToAdd,
                     out managedSheetSymbolsUpdatesToRemoveKeys);
        }

        /// <summary>
        /// Every schematic has to be walked before the results are collected, because the results
        /// are the sets and loads that the walk leaves behind.
        /// </summary>
        private void Analyze(out IReadOnlyList<SchematicData> deviceManagedSheetsToRemove,
                             out IReadOnlyList<SchematicData> deviceManagedSheetsToAdd,
                             out IReadOnlyList<string> managedSheetSymbolsUpdatesToRemoveKeys)
        {
            foreach (var schematic in schematics.Values)
            {
                AnalyzeSingleSchematic(schematic);
            }

            deviceManagedSheetsToRemove = GetDeviceManagedSheetsToRemove();
            deviceManagedSheetsToAdd = GetDeviceManagedSheetsToAdd();
            managedSheetSymbolsUpdatesToRemoveKeys = GetManagedSheetSymbolsUpdatesToRemoveKeys();
        }

        /// <summary>
        /// Recursive walk over one schematic's sheet symbols. Symbol types other than device and
        /// managed sheets are skipped.
        /// </summary>
        private void AnalyzeSingleSchematic(SchematicData schematic)
        {
            var sheetSymbols = schematic.GetSheetSymbols(true);
            foreach (var sheetSymbol in sheetSymbols)
            {
                var sheetSymbolType = sheetSymbol.GetSymbolType();
                if (sheetSymbolType != TSheetSymbolType.eDeviceSheet && sheetSymbolType != TSheetSymbolType.eManagedSheet)
                {
                    continue;
                }

                // Only managed sheet symbols carry a revision GUID; for a device sheet the empty
                // GUID makes the key the bare sheet name.
                var managedSheetRevisionGuid = sheetSymbolType == TSheetSymbolType.eManagedSheet ? sheetSymbol.GetRevisionGuid() : string.Empty;
                IReadOnlyList<string> deviceManagedSchNames;
                // An override entry is consumed by marking its key used, and its names and GUID
                // replace the symbol's own, so the rest of the loop works on the updated
                // reference.
                if (managedSheetRevisionGuid.Length != 0 && managedSheetSymbolsUpdates.TryGetValue(managedSheetRevisionGuid, out var managedSheetSymbolInfo))
                {
                    unusedManagedSheetSymbolsUpdatesKeys.Remove(managedSheetRevisionGuid);
                    deviceManagedSchNames = managedSheetSymbolInfo.SchematicsNames;
                    managedSheetRevisionGuid = managedSheetSymbolInfo.RevisionGuid;
                }
                else
                {
                    deviceManagedSchNames = sheetSymbol.GetSymbolSchematicNames();
                }

                foreach (var deviceManagedSchName in deviceManagedSchNames)
                {
                    // This key is built the same way as in GetCurrentDeviceManagedSheetsMap, so a
                    // referenced sheet matches its existing entry.
                    var deviceManagedSheetNameWithRevisionGuid = managedSheetRevisionGuid.Length == 0 ? deviceManagedSchName : managedSheetRevisionGuid + "\\" + deviceManagedSchName;

                    // A sheet that is already present is only marked used and is not walked here;
                    // it is still walked by the outer loop in Analyze, because it is one of the
                    // schematics.
                    if (currentDeviceManagedSheetsMap.ContainsKey(deviceManagedSheetNameWithRevisionGuid))
                    {
                        unusedDeviceManagedSheetsNames.Remove(deviceManagedSheetNameWithRevisionGuid);
                        continue;
                    }

                    // A missing sheet is loaded and then walked, so that any device or managed
                    // sheets it references are handled as well.
                    var deviceManagedSheet = LoadDeviceManagedSheetIfRequired(deviceManagedSchName, managedSheetRevisionGuid, sheetSymbolType);

                    if (deviceManagedSheet != null)
                    {
                        AnalyzeSingleSchematic(deviceManagedSheet);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the folder list by symbol type and loads the named sheet through the shared
        /// loader. A null result means nothing was loaded and nothing is walked.
        /// </summary>
        private SchematicData LoadDeviceManagedSheetIfRequired(string deviceManagedSheetName, string deviceManagedSheetRevisionGuid, TSheetSymbolType sheetSymbolType)
        {
            SchematicData result = null;
            switch (sheetSymbolType)
            {
                case TSheetSymbolType.eDeviceSheet:
                    result = sheetDependencyLoader.LoadLinkedSheetIfRequired(deviceManagedSheetName, deviceSheetsPaths);
                    break;

                case TSheetSymbolType.eManagedSheet:
                    result = sheetDependencyLoader.LoadLinkedSheetIfRequired(deviceManagedSheetName, GetManagedSheetsPathsToUse(deviceManagedSheetRevisionGuid));
                    break;

                default:
                    Logger.Error($"Unhandled {nameof(TSheetSymbolType)} value: {sheetSymbolType}.");
                    break;
            }

            // The loaded sheet's stored GUID is overwritten with the expected one, compared
            // ordinal and case-insensitive. For device sheets the expected GUID is empty, so any
            // GUID they store is cleared.
            if (result != null && !result.RevisionGuid.Equals(deviceManagedSheetRevisionGuid, StringComparison.OrdinalIgnoreCase))
            {
                Logger.Warn("Revision GUID stored in Device/Managed Sheet {0} is incorrect and will be corrected.", result.GetFilePath());
                result.RevisionGuid = deviceManagedSheetRevisionGuid;
            }

            return result;
        }

        /// <summary>
        /// Keeps the folder order. When a GUID is given, each folder ending in "Managed\Sheets" is
        /// replaced by its GUID subfolder, for example "...\Managed\Sheets" with GUID "G" becomes
        /// "...\Managed\Sheets\G"; other folders pass through unchanged.
        /// </summary>
        private IReadOnlyList<SheetFolderInfo> GetManagedSheetsPathsToUse(string deviceManagedSheetRevisionGuid)
        {
            if (deviceManagedSheetRevisionGuid.Length == 0)
            {
                return managedSheetsPaths;
            }

            var managedSheetsPathsToUse = new List<SheetFolderInfo>();
            foreach (var folderInfo in managedSheetsPaths)
            {
                if (folderInfo.Path.EndsWith(@"Managed\Sheets", StringComparison.OrdinalIgnoreCase))
                {
                    managedSheetsPathsToUse.Add(new SheetFolderInfo(Path.Combine(folderInfo.Path, deviceManagedSheetRevisionGuid), false));
                }
                else
                {
                    managedSheetsPathsToUse.Add(folderInfo);
                }
            }

            return managedSheetsPathsToUse;
        }

        /// <summary>
        /// Maps each leftover key back to its sheet in the pre-walk snapshot.
        /// </summary>
        private IReadOnlyList<SchematicData> GetDeviceManagedSheetsToRemove()
        {
            if (unusedDeviceManagedSheetsNames.Count == 0)
            {
                return EmptyDeviceManagedSheets;
            }

            var deviceManagedSheetsToRemove = new List<SchematicData>();
            foreach (var deviceManagedSheetName in unusedDeviceManagedSheetsNames)
            {
                deviceManagedSheetsToRemove.Add(currentDeviceManagedSheetsMap[deviceManagedSheetName]);
            }

            return deviceManagedSheetsToRemove;
        }

        /// <summary>
        /// Everything the loader loaded during this analysis is copied into a new list as sheets to
        /// add.
        /// </summary>
        private IReadOnlyList<SchematicData> GetDeviceManagedSheetsToAdd()
        {
            if (sheetDependencyLoader.HasLoadedAnyLinkedSheets())
            {
                return new List<SchematicData>(sheetDependencyLoader.GetLinkedSheetsLoadedByLoader());
            }
            else
            {
                return EmptyDeviceManagedSheets;
            }
        }

        /// <summary>
        /// Update keys that no managed symbol consumed during the walk.
        /// </summary>
        private IReadOnlyList<string> GetManagedSheetSymbolsUpdatesToRemoveKeys()
        {
            if (unusedManagedSheetSymbolsUpdatesKeys.Count != 0)
            {
                return new List<string>(unusedManagedSheetSymbolsUpdatesKeys);
            }
            else
            {
                return EmptyManagedSheetSymbolsUpdatesKeys;
            }
        }
    }
}
