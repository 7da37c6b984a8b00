/*
 * Resolves a linked sheet name to a file by searching the given folders in order, loads the file
 * through the sheet content loader and marks the result as a device sheet. Loaded sheets are
 * remembered by full path, ignoring case, so each file is loaded once and the loader can later
 * hand back everything it brought in. The unique id passed to the loader comes from the document
 * options that list the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.ProjectUtils.DataFile;
using Melnotro.Sch.Data.Project.Interfaces;
using LogManager = NLog.LogManager;
using Logger = NLog.Logger;

namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Loads the device and managed sheets that sheet symbols link to, each file once, from the
    /// first folder that holds it. Relative folders are taken from the project's folder.
    /// </summary>
    internal class SheetDependencyLoader
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ISheetContentLoader sheetContentLoader;
        private readonly IReadOnlyCollection<IDocumentOptions> documentsOptions;
        private readonly string projectFolder;
        /// <summary>
        /// Only successful loads are stored, so a file that failed to load is tried again on the
        /// next call that finds it.
        /// </summary>
        private readonly Dictionary<string, SchematicData> loadedSheets = new Dictionary<string, SchematicData>(StringComparer.OrdinalIgnoreCase);

        public SheetDependencyLoader(ISheetContentLoader sheetContentLoader, IReadOnlyCollection<IDocumentOptions> documentsOptions, string projectFilePath)
        {
            this.sheetContentLoader = sheetContentLoader;
            this.documentsOptions = documentsOptions;
            // With no project file path the folder is empty, and Path.Combine then leaves relative
            // folders relative to the process's current directory.
            projectFolder = string.IsNullOrEmpty(projectFilePath) ? string.Empty : Path.GetDirectoryName(projectFilePath);
        }

        /// <summary>
        /// The sheet newly loaded from the folders, or null when it was loaded before, is in no
        /// folder or could not be read.
        /// </summary>
        public SchematicData LoadLinkedSheetIfRequired(string sheetName, IReadOnlyList<SheetFolderInfo> folders)
        {
            var filePath = FindSheetFile(sheetName, folders);
            if (filePath == null || loadedSheets.ContainsKey(filePath) || sheetContentLoader == null)
            {
                return null;
            }

            // Falls back to an empty id when no options were given or none match the path.
            var documentUniqueId = documentsOptions?.FirstOrDefault(options => string.Equals(options.DocumentFullPath, filePath, StringComparison.OrdinalIgnoreCase))?.DocumentUniqueId ?? string.Empty;
            var content = sheetContentLoader.LoadSheet(filePath, documentUniqueId, null);
            if (content == null || !content.Loaded)
            {
                Logger.Warn("Device/Managed Sheet {0} could not be loaded.", filePath);
                return null;
            }

            content.Schematic.IsDeviceSheet = true;
            loadedSheets.Add(filePath, content.Schematic);
            return content.Schematic;
        }

        public bool HasLoadedAnyLinkedSheets() => loadedSheets.Count != 0;

        public IEnumerable<SchematicData> GetLinkedSheetsLoadedByLoader() => loadedSheets.Values;

        private string FindSheetFile(string sheetName, IReadOnlyList<SheetFolderInfo> folders)
        {
            foreach (var folder in folders)
            {
                // For example, with project file C:\P\a.prj and folder Sheets the search runs in
                // C:\P\Sheets; a rooted folder is used unchanged.
                var folderPath = Path.IsPathRooted(folder.Path) ? folder.Path : Path.Combine(projectFolder, folder.Path);
                if (!Directory.Exists(folderPath))
                {
                    continue;
                }

                // The first match the enumeration yields is taken; with SearchSubFolders set it
                // can come from any subfolder.
                var filePath = Directory.EnumerateFiles(folderPath, sheetName, folder.SearchSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).FirstOrDefault();
                if (filePath != null)
                {
                    return filePath;
                }
            }

            return null;
        }
    }
}
