/*
 * Handles compilation requests for free documents by building lookup tables instead of
 * connectivity. It copies the project data and creates a lazily built logical adapter for each
 * schematic. It indexes those adapters by path, file name and unique id, picks a top document, and
 * hands all of this to the FreeProjectContainer.
 */
using Melnotro.Sch.Compilation.AdaptersUtils;
using System;
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.ProjectUtils;
using NLog;

namespace Melnotro.Sch.Compilation.Compiler
{
    public class FreeProjectCompiler : ICompiler
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly ProjectData projectData;
        private readonly FreeProjectContainer projectContainer;

        public FreeProjectCompiler(ProjectData projectData, FreeProjectContainer projectContainer)
        {
            this.projectData = projectData;
            this.projectContainer = projectContainer;
        }

        public void RequestCompilation(string info)
        {
            Logger.Info("(V{0}) Compilation requested (Free documents): {1}", projectData.Version, info);

            // New maps are built on every request and replace the container's maps whole, so
            // schematics no longer in the data stop resolving.
            var freeDocsPathMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);
            var freeDocsNamesMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);
            var freeDocsUniqueIdsMap = new Dictionary<string, Lazy<Adapters.DocumentLogicalAdapter>>(StringComparer.OrdinalIgnoreCase);

            var projectOptions = projectContainer.ProjectOptions;
            // The adapters capture this copy rather than the live project data.
            var projectDataCopy = ProjectUtils.CreateProjectCopy(projectData, new ProjectCopyOptions());

            string topSheetNumber = null;
            string uppermostDocPath = null;
            
            foreach(var schematicData in projectDataCopy.Schematics.Values)
            {
                // Lazy, so an adapter is created only when the document is first read through the
                // container.
                var adapter = new Lazy<Adapters.DocumentLogicalAdapter>(() => UDMUtils.CreateFreeDocumentLogicalAdapter(schematicData, projectDataCopy, projectOptions, projectContainer));

                var docPath = schematicData.GetFilePath();
                // Add throws if two schematics have the same path, ignoring letter case.
                freeDocsPathMap.Add(docPath, adapter);

                var fileName = PathHelper.GetFileName(docPath);
                // When file names collide, the first schematic keeps the entry. Colliding unique
                // ids below are handled the same way.
                if (!freeDocsNamesMap.ContainsKey(fileName))
                {
                    freeDocsNamesMap.Add(fileName, adapter);
                }

                var idOnDisk = schematicData.GetUniqueId();

                if (!freeDocsUniqueIdsMap.ContainsKey(idOnDisk))
                {
                    freeDocsUniqueIdsMap.Add(idOnDisk, adapter);
                }

                // Keeps the file name that sorts first under AlphaNumericComparatorFast. On a tie
                // (a result of 0), the earlier schematic stays the top one.
                if (topSheetNumber == null || AlphaNumericComparatorFast.Instance.Compare(topSheetNumber, fileName) > 0)
                {
                    topSheetNumber = fileName;
                    uppermostDocPath = docPath;
                }
            }

            // With no schematics the path stays null, and the top-level lookup then finds nothing.
            projectContainer.SetTopDocumentPath(uppermostDocPath);
            projectContainer.UpdateDocumentsMap(freeDocsPathMap, freeDocsNamesMap, freeDocsUniqueIdsMap);
        }
    }
}
