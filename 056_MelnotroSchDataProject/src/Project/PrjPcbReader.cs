/*
 * Reads a project file and turns its list of schematic documents into DocumentInfo records. Read
 * loads the file text and passes it to PrjPcbContent.Create together with two callbacks that
 * resolve paths against the project file's folder. GetDocumentsInfoList and
 * GetExistingDocumentsInfoList read the file again on every call. Both keep only schematic
 * documents that are not device sheets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project.Interfaces;
using NLog;

namespace Melnotro.Sch.Data.Project.Project
{
    public class PrjPcbReader
    {
        private readonly string projectFilePath;

        private PrjPcbReader(string projectFilePath)
        {
            this.projectFilePath = projectFilePath;
        }

        public static PrjPcbReader Create(string projectFilePath)
        {
            return new PrjPcbReader(projectFilePath);
        }
        
        public PrjPcbContent Read()
        {
            return PrjPcbContent.Create(FileHelper.ReadFileSafe(projectFilePath), GetFullDocumentPath, GetManagedSheetsDirectory);
        }

        private string GetProjectFileDirectory()
        {
            return new FileInfo(projectFilePath).DirectoryName ?? string.Empty;
        }

        private string GetFullPath(string path)
        {
            try
            {
                // Only paths containing ".." are normalised, e.g. C:\p\..\lib\a.SchDoc becomes
                // C:\lib\a.SchDoc; if normalising throws, the raw path is returned unchanged.
                return path.Contains("..") ? Path.GetFullPath(path) : path;
            }
            catch
            {
                return path;
            }
        }

        private string GetFullDocumentPath(string documentPath)
        {
            // UNC paths are kept as they are; any other path is taken as relative to the project
            // file's folder.
            if (PathHelper.IsUNCPath(documentPath))
            {
                return documentPath;
            }

            string path = Path.Combine(GetProjectFileDirectory(),
                PathHelper.GetRelativePathWithoutCurrentDictionaryIndicator(documentPath));
            return GetFullPath(path);
        }

        private string GetManagedSheetsDirectory()
        {
            string path = Path.Combine(GetProjectFileDirectory(), @"Managed\Sheets");
            return GetFullPath(path);
        }

        public List<DocumentInfo> GetDocumentsInfoList()
        {
            return GetDocumentsInfos().ToList();
        }

        public List<DocumentInfo> GetExistingDocumentsInfoList()
        {
            // Drops documents whose resolved file is not on disk at the moment of the call.
            return GetDocumentsInfos().Where(docInfo => File.Exists(docInfo.FullPath)).ToList();
        }

        private IEnumerable<DocumentInfo> GetDocumentsInfos()
        {
            return Read().CollectDocumentsOptions().GetAll()
                .Where((IDocumentOptions docOptions) => FileExtensionsHelper.IsSchematicDocument(docOptions.DocumentFullPath) && !docOptions.IsDeviceSheet)
                .Select((IDocumentOptions docOptions) => new DocumentInfo(docOptions.DocumentFullPath, false, docOptions.DocumentUniqueId));
        }
    }
}
