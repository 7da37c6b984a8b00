/*
 * Supplies a project's document list read from its project file through PrjPcbReader, and
 * optionally overrides each document's PredefinedState from a map keyed by the document's full
 * path.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Interfaces.Design;

namespace Melnotro.Sch.Core.ProjectUtils
{
    public class FileProjectInfoProvider : IProjectInfoProvider
    {
        private readonly string projectFilePath;
        private readonly IReadOnlyDictionary<string, SchematicDataState> docsPredefinedStates;

        /// <summary>
        /// The default map is empty and case-insensitive, so no state is overridden.
        /// </summary>
        public FileProjectInfoProvider(string projectFilePath)
            : this(projectFilePath, new Dictionary<string, SchematicDataState>(StringComparer.OrdinalIgnoreCase))
        {
        }
        
        public FileProjectInfoProvider(string projectFilePath, IReadOnlyDictionary<string, SchematicDataState> docsPredefinedStates)
        {
            this.projectFilePath = projectFilePath;
            this.docsPredefinedStates = docsPredefinedStates;
        }

        /// <summary>
        /// Each call creates a new reader, so the project file is read again every time.
        /// </summary>
        public List<DocumentInfo> GetDocumentInfoList()
        {
            return GetFixedDocumentInfoList(PrjPcbReader.Create(projectFilePath).GetDocumentsInfoList());
        }

        public List<DocumentInfo> GetExistingDocumentInfoList()
        {
            return GetFixedDocumentInfoList(PrjPcbReader.Create(projectFilePath).GetExistingDocumentsInfoList());
        }

        /// <summary>
        /// Changes the DocumentInfo objects in place and returns the same list. Documents whose
        /// FullPath has no entry in the map keep their current state.
        /// </summary>
        private List<DocumentInfo> GetFixedDocumentInfoList(List<DocumentInfo> documentInfoList)
        {
            if (docsPredefinedStates.Count != 0)
            {
                foreach (var documentInfo in documentInfoList)
                {
                    if (docsPredefinedStates.TryGetValue(documentInfo.FullPath, out var documentPredefinedState))
                    {
                        documentInfo.PredefinedState = documentPredefinedState;
                    }
                }
            }

            return documentInfoList;
        }
    }
}
