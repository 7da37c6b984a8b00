/*
 * Records the project's document order, then reads in the background each schematic that exists on
 * disk but is not yet in the project data. Each path to read is locked before the task starts. The
 * loop releases a lock as soon as its document is done, and the finally block releases all of them
 * again, so cancellation or an exception leaves none held. When the task ends, actionOnCancel runs
 * if the token was cancelled; otherwise actionOnComplete gets the builders that were added.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Interfaces.Design;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Melnotro.Sch.Core.ProjectUtils.DataFile
{
    /// <summary>
    /// Reads the project's existing schematic documents that the project does not hold yet from
    /// their files, in basic state, on a background task. Each document holds its loading lock until
    /// it is read, so opening it meanwhile waits for the read.
    /// </summary>
    public class SchematicReader : ISchematicReader
    {
        public void LoadSchematics(IProjectInfoProvider projectInfoProvider, ProjectData projectData,
            Action<IEnumerable<SchematicBuilder>> actionOnComplete = null, Action actionOnCancel = null,
            Func<CancellationToken> cancellationToken = null)
        {
            // The token factory is called once, here, so one token governs the whole read; without
            // a factory the read cannot be cancelled.
            var token = cancellationToken?.Invoke() ?? CancellationToken.None;
            var documents = projectInfoProvider.GetDocumentInfoList();
            // Each path maps to its first position, ignoring case: for a, B, A the order is a→0,
            // B→1.
            projectData.UpdateProjectDocumentsOrder(documents.Select((document, index) => (document.FullPath, index))
                .GroupBy(entry => entry.FullPath, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First().index, StringComparer.OrdinalIgnoreCase));

            var documentsToRead = projectInfoProvider.GetExistingDocumentInfoList()
                .Select(document => document.FullPath)
                .Where(path => path.IsSchematicDocument() && projectData.GetSchematicByPath(path) == null)
                .ToList();
            documentsToRead.ForEach(projectData.Synchronization.SetDocumentLoadingLock);

            Task.Run(() =>
            {
                var schematicBuilders = new List<SchematicBuilder>();
                try
                {
                    foreach (var documentPath in documentsToRead.TakeWhile(_ => !token.IsCancellationRequested))
                    {
                        var idGeneratorsProvider = ProjectUtils.GetIdGeneratorsProvider(null, projectData.IdGenerator, projectData.ProjectFilePath);
                        var schematicBuilder = SchematicUtils.BuildSchematic(documentPath, idGeneratorsProvider,
                            projectData.GetDocumentUniqueIdFromProject(documentPath), SchematicDataState.eBasic, cancellationToken: token);
                        // A builder is kept only when AddSchematicIfNotExists returns true, so a
                        // document added elsewhere meanwhile is left out.
                        if (schematicBuilder != null && projectData.AddSchematicIfNotExists(schematicBuilder.GetSchematicData()))
                        {
                            schematicBuilders.Add(schematicBuilder);
                        }

                        projectData.Synchronization.ReleaseDocumentLoadingLock(documentPath);
                    }
                }
                finally
                {
                    documentsToRead.ForEach(projectData.Synchronization.ReleaseDocumentLoadingLock);
                }

                // Checked after the loop, so a cancel that comes after the last document still
                // runs actionOnCancel, and the built list is dropped.
                if (token.IsCancellationRequested)
                {
                    actionOnCancel?.Invoke();
                }
                else
                {
                    actionOnComplete?.Invoke(schematicBuilders);
                }
            });
        }
    }
}
