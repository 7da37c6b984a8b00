/*
 * Carries out one import-and-upload job. It imports the source file through ImportData and deletes
 * that file once the import returns documents. It then asks SendFiles to upload the given files
 * against each resulting document. One constructor covers a package with upload files and
 * configuration, the other a BOM file with import data only.
 */
using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.UploaderStorage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelsaRix.InternalLogger;

namespace SelsaRix.UploaderWcfServiceLibrary.Session
{
    public class CommandReceiver
    {
        /// <summary>
        /// Set by CommandManager after construction and nulled by HandleCommand.CommandDispose;
        /// when either is null, that step yields null.
        /// </summary>
        public Func<SelsaRixWebService, string, UploadDataInfo, List<SelsaRixDocument>> ImportData;
        public Func<UploadFilesRequest, bool> SendFiles;
        
        private readonly UploadConfiguration configuration;
        private readonly SelsaRixWebService api;
        private readonly UploadDataInfo source;
        private readonly UploadFile[] uploadFiles;
        private readonly string pathToSource;
        private readonly string pathToUploaderBackup;

        public CommandReceiver(UploadConfiguration configuration, SelsaRixWebService api, string pathToPackage, string pathToUploaderBackup, UploadDataInfo catalog, UploadFile[] uploadFiles)
        {
            this.configuration = configuration;
            this.api = api;
            this.pathToUploaderBackup = pathToUploaderBackup;
            this.uploadFiles = uploadFiles;

            this.pathToSource = pathToPackage;
            source = catalog;
        }
        
        public CommandReceiver(SelsaRixWebService api, string pathToBom, UploadDataInfo bom)
        {
            this.api = api;
            pathToSource = pathToBom;
            source = bom;
        }

        public void RunCommand()
        {
            var importedBom = ImportData?.Invoke(api, pathToSource, source);
            // The source file is removed only when it exists and the import returned at least one
            // document, so a failed or empty import keeps it for a later try.
            if (File.Exists(pathToSource) && importedBom != null && importedBom.Count > 0)
            {
                File.Delete(pathToSource);
            }

            // Upload runs only once the source file is gone (deleted above or never there) and
            // there are files; the BOM constructor leaves uploadFiles null, so BOM jobs stop here.
            if (!File.Exists(pathToSource) && uploadFiles != null && uploadFiles.Length > 0)
            {
                // Without an import result, one document is made from the source itself; for
                // example, the name C:\Jobs\Job1.json gives Job1 with the source id.
                var importedBomList = importedBom ?? (new List<SelsaRixDocument>()
                {
                    new SelsaRixDocument()
                    {
                        Id = source.id,
                        Name = new FileInfo(source.name).Name.Replace(".json", string.Empty),
                        DocumentType = "ItemsDocument"
                    }
                });

                foreach (var bomDocument in importedBomList)
                {
                    // One request object is reused for up to three sends, and each send gets a new
                    // requestId, storage type and file list.
                    var uploadRequest = new UploadFilesRequest();
                    uploadRequest.configuration = configuration;
                    uploadRequest.bomDocumentId = bomDocument.Id;
                    uploadRequest.bomDocumentType = bomDocument.DocumentType;
                    uploadRequest.projectName = bomDocument.Name;
                    bool? res = false;

                    // First we will send thumbnails in another request to have them quickly processed
                    var goodArticles = uploadFiles.Where(uploadFile => uploadFile.fileType.Equals("Thumbnail")).ToList();
                    if (goodArticles.Count > 0)
                    {
                        uploadRequest.requestId = Guid.NewGuid().ToString();
                        uploadRequest.storageType = EStorageType.Thumbnails;
                        uploadRequest.files = goodArticles;
                        res = SendFiles?.Invoke(uploadRequest);

                        Log.Debug($"CommandReceiver.RunCommand(). {goodArticles.Count} Images has been send to service. result:'{res}'");
                    }
                    
                    var cadFiles = uploadFiles.Where(uploadFile => uploadFile.fileType.Equals("3DView")).ToList();
                    if (cadFiles.Count > 0)
                    {
                        uploadRequest.requestId = Guid.NewGuid().ToString();
                        uploadRequest.storageType = EStorageType.Dropbox;
                        uploadRequest.files = cadFiles;
                        res = SendFiles?.Invoke(uploadRequest);

                        Log.Debug($"CommandReceiver.RunCommand(). {cadFiles.Count} 3DViews has been send to service. result:'{res}'");
                    }

                    // Send Other Files
                    var otherFiles = uploadFiles.Where(uploadFile => !uploadFile.fileType.Equals("Thumbnail")).ToList();
                    if (otherFiles.Count > 0)
                    {
                        uploadRequest.requestId = Guid.NewGuid().ToString();
                        uploadRequest.storageType = (EStorageType)Enum.Parse(typeof(EStorageType), configuration.cloudType);
                        uploadRequest.files = otherFiles;
                        res = SendFiles?.Invoke(uploadRequest);

                        Log.Debug($"CommandReceiver.RunCommand(). {otherFiles.Count} Files has been send to service. result:'{res}'");
                    }

                    var pathToUploaderBackupJson = Path.Combine(pathToUploaderBackup, $"{bomDocument.Name}.json");
                    // res holds the result of the last send made, or false if none was made; the
                    // backup JSON named after the document is deleted only when that result is
                    // true.
                    if (res ?? false)
                    {
                        File.Delete(pathToUploaderBackupJson);
                    }
                }
            }
        }
    }
}
