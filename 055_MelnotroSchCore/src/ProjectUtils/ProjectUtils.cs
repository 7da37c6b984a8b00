using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Model.Harness;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Interfaces;

namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Project-level helpers: snapshot copies of schematics, the custom harness definitions map,
    /// id generators, the project type and the annotation file.
    /// </summary>
    public static class ProjectUtils
    {
        private const string CrossRefParameterName = "CrossRef";

        /// <summary>
        /// A snapshot copy of the whole project for the compiler, so edits made meanwhile don't
        /// reach it.
        /// </summary>
        public static ProjectData CreateProjectCopy(ProjectData project, ProjectCopyOptions copyOptions)
        {
            return new ProjectData(project, copyOptions);
        }

        /// <summary>
        /// True for the scopes where sheet entries join ports down the hierarchy: hierarchical and
        /// strict hierarchical.
        /// </summary>
        public static bool IsOneOfHierarchicalScopes(this RT_Workspace.TFlattenMode mode)
        {
            return mode == RT_Workspace.TFlattenMode.FlattenMode_UNIQUELY || mode == RT_Workspace.TFlattenMode.NONE;
        }

        /// <summary>
        /// Where the sheet a device sheet symbol names is found: first the project's device sheets
        /// of that file name, then each device sheet folder in turn (with its subfolders where set).
        /// Lazy, so a caller can stop at the first two.
        /// </summary>
        public static IEnumerable<(string schFilePath, Base.Settings.SheetFolderInfo folder)> FindLinkedSheetDetails(string sheetName,
            IEnumerable<Base.Settings.SheetFolderInfo> deviceSheetsFolders, IEnumerable<IDocumentOptions> documentsOptions)
        {
            string fileName = System.IO.Path.GetFileName(sheetName);
            foreach (var documentOptions in documentsOptions)
            {
                if (documentOptions.IsDeviceSheet && string.Equals(System.IO.Path.GetFileName(documentOptions.DocumentFullPath), fileName, StringComparison.OrdinalIgnoreCase))
                    yield return (documentOptions.DocumentFullPath, null);
            }

            foreach (var folder in deviceSheetsFolders)
            {
                if (fileName.Length == 0 || !System.IO.Directory.Exists(folder.Path))
                    continue;
                foreach (var path in System.IO.Directory.EnumerateFiles(folder.Path, fileName,
                             folder.SearchSubFolders ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly))
                    yield return (path, folder);
            }
        }

        /// <summary>
        /// True when a port, off-sheet connector or sheet entry of a sheet of the project holds a
        /// cross reference.
        /// </summary>
        public static bool IsCrossRefAddedToProject(ProjectData project)
        {
            return project.Schematics.Values.Any(schematic => schematic.SchData != null && HasCrossRef(schematic.SchData));
        }

        private static bool HasCrossRef(Sch.Interfaces.Objects.ISchDataContainer container)
        {
            return container.GetObjects<Sch.Interfaces.Objects.ISchDataContainer>().Any(child =>
                (child is Sch.Interfaces.Objects.ISchDataPort || child is Sch.Interfaces.Objects.ISchDataCrossSheetConnector || child is Sch.Interfaces.Objects.ISchDataSheetEntry)
                    && child.GetParameterByName(CrossRefParameterName) != null
                || child is Sch.Interfaces.Objects.ISchDataSheetSymbol && HasCrossRef(child));
        }

        /// <summary>
        /// A deep copy of the schematic owned by the given project copy; graphical parts are
        /// left out when the options say so.
        /// </summary>
        public static SchematicData CopySchematic(ProjectData owner, SchematicData schematic, ProjectCopyOptions copyOptions)
        {
            var copy = new SchematicDataDeepCopy(schematic);
            copy.SetOwner(owner);

            if (copyOptions?.RemoveGraphicalParts ?? true)
            {
                var graphicalParts = copy.GetObjectsByType<Part>()
                    .Where(part => part.GetComponentKind() == RT_Workspace.TComponentKind.eGraphical_Component)
                    .Select(part => part.Id)
                    .ToList();
                foreach (var partId in graphicalParts)
                {
                    copy.RemoveObject(partId);
                }
            }

            return copy;
        }

        /// <summary>
        /// A new map with the same paths. With keepDefinitions the definitions objects are shared,
        /// otherwise each is frozen into a static copy of its current definitions.
        /// </summary>
        public static IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> CopyCustomHarnessDefinitionsMap(
            IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> map, bool keepDefinitions)
        {
            return map.CopyCustomHarnessDefinitionsMapToEdit(keepDefinitions);
        }

        public static Dictionary<string, CustomHarnessDefinitionsStatic> CopyCustomHarnessDefinitionsMapToEdit(
            this IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> map, bool keepDefinitions)
        {
            var copy = new Dictionary<string, CustomHarnessDefinitionsStatic>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in map)
            {
                copy.Add(pair.Key, keepDefinitions ? pair.Value : new CustomHarnessDefinitionsStatic(pair.Key, pair.Value.HarnessDefs));
            }

            return copy;
        }

        /// <summary>
        /// The harness files among the project's documents that belong to no sheet of the project.
        /// </summary>
        public static HashSet<string> GetCustomHarnessFilesPaths(IEnumerable<IDocumentOptions> documentsOptions, ISchematicsCollection schematics)
        {
            var sheetHarnessFiles = new HashSet<string>(schematics.Values.Select(schematic => schematic.GetRelatedHarnessFilePath()), StringComparer.OrdinalIgnoreCase);
            return new HashSet<string>(documentsOptions
                .Select(options => options.DocumentFullPath)
                .Where(path => path.IsHarnessFile() && !sheetHarnessFiles.Contains(path)), StringComparer.OrdinalIgnoreCase);
        }

        public static bool IsUpdateOfCustomHarnessDefinitionsMapRequired(HashSet<string> customHarnessFilesPaths,
            IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> map)
        {
            return !customHarnessFilesPaths.SetEquals(map.Keys);
        }

        /// <summary>
        /// Definitions already in the map are kept; a new path gets definitions read from its file.
        /// </summary>
        public static IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> CreateUpdatedCustomHarnessDefinitionsMap(
            HashSet<string> customHarnessFilesPaths, IReadOnlyDictionary<string, CustomHarnessDefinitionsStatic> map)
        {
            var updated = new Dictionary<string, CustomHarnessDefinitionsStatic>(StringComparer.OrdinalIgnoreCase);
            foreach (var path in customHarnessFilesPaths)
            {
                updated.Add(path, map.TryGetValue(path, out var definitions) ? definitions : new CustomHarnessDefinitions(path));
            }

            return updated;
        }

        /// <summary>
        /// Without a schematic the project generator serves both scopes; with one, ids within the
        /// schematic come from the schematic's generator.
        /// </summary>
        public static IIdGeneratorsProvider GetIdGeneratorsProvider(SchematicData schematic, IIdGenerator idGenerator, string projectFilePath)
        {
            if (schematic?.IdGenerator == null)
            {
                return idGenerator;
            }

            return new IdGeneratorsProvider(schematic.IdGenerator, idGenerator);
        }

        public static ProjectType GetProjectType(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                return ProjectType.eUnknown;
            }

            if (PathHelper.IsFreeDocumentsProject(projectPath))
            {
                return ProjectType.eFreeDocuments;
            }

            var temporaryFolder = IoCProvider.ResolveOptional<Base.Settings.IGlobalSettingsProvider>()?.GlobalSettings?.GetReleaseTemporaryFolderPath();
            if (!string.IsNullOrEmpty(temporaryFolder) && projectPath.StartsWith(temporaryFolder, StringComparison.OrdinalIgnoreCase))
            {
                return ProjectType.eTemporary;
            }

            return ProjectType.eRegular;
        }

        public static Annotations ReadAnnotationFileData(string annotationFilePath)
        {
            return new Annotations(AnnotationReader.Read(annotationFilePath));
        }
    }
}
