/*
 * Collects file-format compatibility warnings for one project's schematic sheets and turns them
 * into an HTML report. AddSchematic scans each sheet once. The scan merges the entries stored in
 * the file with registered forward entries newer than the file into two GUID-keyed tables that
 * also record which files raised each entry. SaveAndShowReport builds a FileVersionInfoReport from
 * those tables and honours the global settings. Three flags make a report requested before any
 * scan appear after the next scan, and keep a shown report from repeating until a new sheet
 * arrives. RemoveSchematic withdraws a sheet's files and drops entries that no file still raises.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Layer2Base.Design;
using NLog;

namespace Melnotro.Sch.Core.FileVersionInfo
{
    public class FileVersionInfoManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Each GUID maps to its entry and the file paths that raised it, so an entry shared by
        /// several sheets is reported once with all its files.
        /// </summary>
        private readonly Dictionary<Guid, (CompatibilityData Info, HashSet<string> Files)> forwardCompatibility;
        private readonly Dictionary<Guid, (CompatibilityData Info, HashSet<string> Files)> backwardCompatibility;
        private readonly ProjectData projectData;
        private readonly HashSet<Layer2Id> processedSheets;

        private bool reportWasShown;
        private bool reportPrepared;
        private bool showAfterPrepare;

        public FileVersionInfoManager(ProjectData projectData)
        {
            this.projectData = projectData;
            forwardCompatibility = new Dictionary<Guid, (CompatibilityData, HashSet<string>)>();
            backwardCompatibility = new Dictionary<Guid, (CompatibilityData, HashSet<string>)>();
            processedSheets = new HashSet<Layer2Id>();
        }

        private static void RemoveSchematicData(Dictionary<Guid, (CompatibilityData info, HashSet<string> Files)> compatibilityList, string filePath)
        {
            // Keys are copied first because entries are removed from the dictionary inside the
            // loop.
            foreach (var guid in compatibilityList.Keys.ToArray())
            {
                // A GUID is dropped only when its last file goes; entries still raised by other
                // sheets stay.
                if (compatibilityList[guid].Files.Remove(filePath) && compatibilityList[guid].Files.Count == 0)
                {
                    compatibilityList.Remove(guid);
                }
            }
        }

        private IEnumerable<CompatibilityData> ProcessData(string data, int fileMinorVersion)
        {
            // With no stored data, every registered forward entry is yielded and execution falls
            // through. Unpack then returns empty, so the split adds nothing, and the final loop
            // yields the forward entries newer than the file again; ProcessSchematicData merges
            // these by GUID.
            if (string.IsNullOrEmpty(data))
            {
                foreach (var item in FileVersionInfo.CompatibilityData)
                {
                    yield return item;
                }
            }

            string unpackedData = FileVersionInfoUtils.Unpack(data);
            var splittedData = unpackedData.Split(new[] { FileVersionInfoUtils.ItemSeparator }, StringSplitOptions.RemoveEmptyEntries);
            int count = splittedData.Length;
            for (int i = 0; i < count; i++)
            {
                var compatibilityData = new CompatibilityData(splittedData[i]);
                if (compatibilityData.MinorVersion <= 4)
                {
                    continue;
                }

                yield return compatibilityData;
            }

            // Registered forward entries apply only when they are newer than the file: a file at
            // minor version 2 gets entries of version 3 and up.
            foreach (var item in FileVersionInfo.CompatibilityData.Where(c => c.MinorVersion > fileMinorVersion))
            {
                yield return item;
            }
        }

        public void RemoveSchematic(SchematicData schematic)
        {
            processedSheets.Remove(schematic.Id);
            var schematicFilePath = schematic.GetFilePath();
            RemoveSchematicData(backwardCompatibility, schematicFilePath);
            RemoveSchematicData(forwardCompatibility, schematicFilePath);
        }

        public void AddSchematic(SchematicData schematic)
        {
            if (processedSheets.Contains(schematic.Id) || schematic.SchData.IsNewDocument)
            {
                return;
            }

            // Adding a new sheet re-arms the report so that the next SaveAndShowReport shows it
            // again.
            reportWasShown = false;
            ProcessSchematicData(schematic);
        }

        private void ProcessSchematicData(SchematicData schematic)
        {
            // The sheet is marked processed before the version check, so a version-4 file counts
            // as scanned yet contributes nothing and does not set reportPrepared.
            processedSheets.Add(schematic.Id);
            var stopwatch = Stopwatch.StartNew();
            int minorVersion = schematic.SchData.GetMinorVersion();
            if (minorVersion == 4)
            {
                return;
            }

            string fileVersionInfo = schematic.SchData.GetFileVersionInfo();
            foreach (var item in ProcessData(fileVersionInfo, minorVersion))
            {
                var compatibility = item.CompatibilityType == CompatibilityType.BackwardCompatibility ? backwardCompatibility : forwardCompatibility;
                if (compatibility.TryGetValue(item.Guid, out var compatibilityData))
                {
                    // Files are matched by path string, so RemoveSchematic must see the same path
                    // for the entry to be released.
                    compatibilityData.Files.Add(schematic.GetFilePath());
                    continue;
                }

                compatibility.Add(item.Guid, (item, new HashSet<string> { schematic.GetFilePath() }));
            }

            reportPrepared = true;
            Logger.Info($"[FVI] Collecting report data time: {stopwatch.ElapsedMilliseconds} ms");
            if (showAfterPrepare)
            {
                SaveAndShowReport();
            }
        }

        public void SaveAndShowReport(SchematicData schematic = null)
        {
            // A passed sheet that is neither scanned nor new is scanned here first, which also
            // bypasses the reportWasShown and reportPrepared guards.
            bool needToAddNewDocument = schematic != null && !processedSheets.Contains(schematic.Id) && !schematic.SchData.IsNewDocument;
            if (this.reportWasShown && !needToAddNewDocument)
            {
                return;
            }

            showAfterPrepare = true;
            if (!reportPrepared && !needToAddNewDocument)
            {
                Logger.Info("[FVI] Report has not yet been prepared.");
                return;
            }

            if (needToAddNewDocument)
            {
                // showAfterPrepare is cleared around the scan so that ProcessSchematicData does
                // not call back into this method.
                showAfterPrepare = false;
                ProcessSchematicData(schematic);
                showAfterPrepare = true;
            }

            var stopwatch = Stopwatch.StartNew();
            IGlobalSettings settings = IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings;
            bool showBackwardReport = !settings.GetDisableFileFormatReportBackward();
            bool showForwardReport = !settings.GetDisableFileFormatReportForward();

            if (!showBackwardReport && !showForwardReport)
            {
                return;
            }

            // This local counter shadows the field; it only counts added entries so that an empty
            // report can be skipped.
            var reportWasShown = 0;
            var report = new FileVersionInfoReport();
            if (showForwardReport)
            {
                foreach (var compatibilityData in forwardCompatibility.Values)
                {
                    report.AddCompatibilityData(compatibilityData.Info, compatibilityData.Files);
                    reportWasShown++;
                }
            }

            if (showBackwardReport)
            {
                foreach (var compatibilityData in backwardCompatibility.Values)
                {
                    report.AddCompatibilityData(compatibilityData.Info, compatibilityData.Files);
                    reportWasShown++;
                }
            }

            long preparingReportTime = stopwatch.ElapsedMilliseconds;
            if (reportWasShown == 0)
            {
                Logger.Info($"[FVI] Prepare and show report. Prepare time {preparingReportTime} ms. No data to show.");
                return;
            }

            stopwatch.Restart();
            report.Generate(projectData.ProjectFilePath);
            long generateReportTime = stopwatch.ElapsedMilliseconds;
            stopwatch.Restart();
            // The field takes SaveAndShow's result, so if it returns false the next request tries
            // again.
            this.reportWasShown = report.SaveAndShow();
            Logger.Info($"[FVI] Prepare and show report. Prepare time {preparingReportTime} ms, generate time: {generateReportTime} ms, save and show time {stopwatch.ElapsedMilliseconds} ms.");
        }
    }
}
