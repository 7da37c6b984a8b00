/*
 * Implements the upload service over static state. Requests are validated, stored as UploadFile
 * records in the shared database context and handed to ServiceWorker. The static constructor wires
 * worker events so that each processed file saves the context and deletes its source file when
 * flagged. Each finished request marks its records IsProcessed. The constructor then reloads every
 * stored record into the worker, starts it and restores the MetadataUploader session. CleanUpDB
 * later deletes the records of requests whose files are all processed, and _dbLock serializes
 * writes to the shared context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia;
using SelsaRix.UploaderStorage;
using SelsaRix.UploaderWcfServiceLibrary.Db;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    /// <summary>
    ///     Service entry point
    /// </summary>
    public class UploaderService : IUploaderService
    {
        /// <summary>
        /// Read once and reported by GetUploads.
        /// </summary>
        private static readonly string _version;
        /// <summary>
        /// Shared by all instances and the static handlers, since worker events arrive from
        /// background tasks while requests arrive on service calls.
        /// </summary>
        private static readonly object _dbLock;

        /// <summary>
        /// Runs once per process before the class is first used. Handlers are attached before the
        /// worker is filled and started, so events from the restored files reach them.
        /// </summary>
        static UploaderService()
        {
            _version = Utils.GetExtractorVersion();
            _dbLock = new object();

            ServiceWorker.OnFileProcessed += UpdateDbFileState;
            ServiceWorker.OnFileProcessed += RemoveFile;
            ServiceWorker.OnQueueProcessed += RemoveFilesFromDb;

            RestoreWorkerState();
            ServiceWorker.StartUploadingProcess();
            
            //try restore uploads metadata from last session
            MetadataUploader firstStart = new MetadataUploader();
            // A throwaway instance supplies UploadFiles, because the static constructor has no
            // instance of its own and UploadFiles keeps no per-instance state.
            firstStart.SendFiles += new UploaderService().UploadFiles;
            firstStart.RestoreSession();
        }

        /// <summary>
        /// Empty on purpose: calling it forces the static constructor to run.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// True clears finished requests and the cancel flag, restarts the worker and restores the
        /// session; it does not reload database records. False raises the cancel flag and stops the
        /// worker.
        /// </summary>
        public void SetActiveState(bool state)
        {
            if (state == true)
            {
                CleanUpDB();
                MetadataUploader.IsCancelled = false;
                ServiceWorker.StartUploadingProcess();
                MetadataUploader starter = new MetadataUploader();
                starter.SendFiles += UploadFiles;
                starter.RestoreSession();
            }
            else
            {
                MetadataUploader.IsCancelled = true;
                ServiceWorker.StopUploadingProcess();
            }
        }

        /// <summary>
        ///     Starts upload process
        /// </summary>
        /// <param name="configuration">Upload configuration</param>
        /// <param name="uploadFiles">List of files that will be uploaded</param>
        /// <param name="catalogChunkSetup">List of files that will be divided into chunks</param>
        /// <param name="linkMapping">List of related items</param>
        public void SendData(UploadConfiguration configuration, Dictionary<String, UploadFile[]> uploadFiles, Dictionary<string, List<String>> catalogChunkSetup, Dictionary<string, List<string>> linkMapping)
        {
            // The metadata uploader returns its file batches through SendFiles, which lands in
            // UploadFiles.
            MetadataUploader mdUploader = new MetadataUploader(configuration, uploadFiles, catalogChunkSetup, linkMapping);
            mdUploader.SendFiles += UploadFiles;
            mdUploader.SendData();
        }

        /// <summary>
        /// Returns false for an invalid request or when storing or queuing fails.
        /// </summary>
        public bool UploadFiles(UploadFilesRequest data)
        {
            Log.Debug("UploaderService.UploadFiles: New request arrived");

            if (!CheckUploadFilesRequest(data))
                return false;

            bool res = ProcessUploadFilesRequest(data);

            Log.Debug("UploaderService.UploadFiles: Request processed with result {0}", res);

            return res;
        }

        public void ClearUploadsData()
        {
            CleanUpDB();
        }

        /// <summary>
        /// Builds a status snapshot. Any exception is swallowed, so the caller gets whatever fields
        /// were filled before it.
        /// </summary>
        public GetUploadsState GetUploads()
        {
            GetUploadsState ret = new GetUploadsState();
            try
            {
                ret.serviceVersion = _version;
                ret.activeStatus = ServiceWorker.IsActive;

                if (File.Exists(MetadataUploader.PathToDataStatus))
                {
                    string json = string.Empty;
                    // ReadWrite sharing lets the status file be read while another handle has it
                    // open.
                    using (var stream = new FileStream(MetadataUploader.PathToDataStatus, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                    using (var reader = new StreamReader(stream))
                    {
                        json = reader.ReadToEnd();
                    }
                    var data = JSONSerializaer.Deserialize<UploadDataStatus>(json);
                    // A null deserialization result yields empty strings and an empty list instead
                    // of null fields.
                    ret.selsaRixUrl = data?.selsaRixUrl ?? string.Empty;
                    ret.bomType = data?.bomType ?? string.Empty;
                    ret.data = data?.data ?? new List<UploadDataInfo>();
                }
                else
                {
                    ret.selsaRixUrl = string.Empty;
                    ret.bomType = string.Empty;
                    ret.data = new List<UploadDataInfo>();
                }

                ret.warnMessageCount = Log.WarnMessageCount;
                ret.errorMessageCount = Log.ErrorMessageCount;
                ret.fatalMessageCount = Log.FatalMessageCount;

                UploaderDbContext Db = DbFactory.Uploader;

                // Lists every record in the context, including processed ones not yet removed by
                // CleanUpDB.
                foreach (var dbFile in Db.UploadFiles)
                {
                    ret.files.Add(new UploadFileInfo()
                    {
                        storage = dbFile.Storage,
                        name = dbFile.FilePath,
                        status = dbFile.Status,
                        dateAdded = dbFile.DateAdded
                    });
                }
            }
            catch
            {
                //do nothing
            }

            return ret;
        }

        /// <summary>
        /// Hands every stored record to the worker, whatever its status or IsProcessed flag; a read
        /// error is logged and the service starts with an empty queue.
        /// </summary>
        private static void RestoreWorkerState()
        {
            try
            {
                // ReSharper disable once InconsistentlySynchronizedField
                UploaderDbContext Db = DbFactory.Uploader;

                lock (_dbLock)
                {
                    ServiceWorker.AddFilesToQueue(Db.UploadFiles);
                    Log.Debug("UploaderService.RestoreState: Restored {0} files");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "UploaderService.RestoreState: Error reading database");
            }
        }

        /// <summary>
        /// The status was already changed on the tracked entity, so SaveChanges persists it along
        /// with any other pending changes in the shared context. Errors are logged, not rethrown,
        /// so the worker keeps going.
        /// </summary>
        private static void UpdateDbFileState(Db.UploadFile file)
        {
            lock (_dbLock)
            {
                Log.Debug(string.Format("UploaderService.UpdateDbFileState(). Updating state in database. storage:'{0}'. state:'{1}'. path:'{2}'",
                    file.Storage, file.Status, file.FilePath));

                try
                {
                    // ReSharper disable once InconsistentlySynchronizedField
                    UploaderDbContext Db = DbFactory.Uploader;
                    Db.SaveChanges();
                }
                catch (Exception e)
                {
                    Log.Error(e, "UploaderService.UpdateDbFileState(). Error updating database. storage:'{0}'. state:'{1}'. path:'{2}'",
                        file.Storage, file.Status, file.FilePath);
                }
            }
        }

        /// <summary>
        /// Deletes the source file after processing when the request asked for it, whatever the
        /// final status; errors are only logged.
        /// </summary>
        private static void RemoveFile(Db.UploadFile file)
        {
            if (file.FileDelete)
            {
                Log.Debug("UploaderService.OnFilesStateChanged(). Remove file from disk. storage:'{0}'. state:'{1}'. path:'{2}'",
                    file.Storage, file.Status, file.FilePath);

                try
                {
                    File.Delete(file.FilePath);
                }
                catch (Exception e)
                {
                    Log.Error(e, "UploaderService.OnFilesStateChanged(). Error deleting file. storage:'{0}'. state:'{1}'. path:'{2}'",
                        file.Storage, file.Status, file.FilePath);
                }
            }
        }

        /// <summary>
        /// Deletes records of requests whose records are all processed. E.g. R1 with all records
        /// IsProcessed and R2 with one unprocessed: R1's rows go, R2's stay. The removal and save
        /// run under the lock.
        /// </summary>
        private static void CleanUpDB()
        {
            try
            {
                UploaderDbContext Db = DbFactory.Uploader;
                // A deferred query of request ids that still have unprocessed records, composed
                // into the next query.
                var unFinished = Db.UploadFiles.Where(f => f.IsProcessed == false).Select(f => f.RequestId).Distinct();
                // ReSharper disable once AssignNullToNotNullAttribute
                var list = Db.UploadFiles.Where(f => !unFinished.Contains(f.RequestId)).ToArray();
                if (list.Length == 0)
                    return;
                lock (_dbLock)
                {
                    Db.UploadFiles.RemoveRange(list);
                    Db.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "UploaderService.RemoveFilesFromDb(). Error Clean up database.''");
            }
        }

        /// <summary>
        /// Marks the completed request's records as processed rather than deleting them; the rows
        /// are deleted later by CleanUpDB.
        /// </summary>
        private static void RemoveFilesFromDb(string requestId, IEnumerable<Db.UploadFile> fileList)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            UploaderDbContext Db = DbFactory.Uploader;

            foreach (var dbFile in fileList)
                dbFile.IsProcessed = true;

            lock (_dbLock)
            {
                Log.Debug("UploaderService.RemoveFilesFromDb(). Clean up database for requestId:'" + requestId + "'");

                try
                {
                    Db.SaveChanges();
                }
                catch (Exception e)
                {
                    Log.Error(e, "UploaderService.RemoveFilesFromDb(). Error Clean up database for requestId:'" + requestId + "'");
                }
            }
            
        }

        /// <summary>
        /// Maps each requested file to a new New record carrying the request-level fields. Each
        /// record gets its own UploadConfiguration copy of the credentials and storage settings.
        /// The whole batch is saved in one SaveChanges, and exceptions propagate to the caller.
        /// </summary>
        private static List<Db.UploadFile> AddFilesToDb(UploadFilesRequest request)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            UploaderDbContext Db = DbFactory.Uploader;
            var list = new List<Db.UploadFile>(request.files.Count);
            foreach (var listFile in request.files)
            {
                var uploadFile = new Db.UploadFile();
                uploadFile.SourceId = listFile.sourceId;
                uploadFile.ParentId = listFile.parentId;
                uploadFile.Configuration =
                    new Db.UploadConfiguration()
                    {
                        SelsaRixLogin = request.configuration.selsaRixLogin,
                        SelsaRixPassword = request.configuration.selsaRixPassword,
                        SelsaRixUrl = request.configuration.selsaRixUrl,
                        StorageToken = request.configuration.storageSettings
                    };
                uploadFile.RequestId = request.requestId;
                uploadFile.BomDocumentId = request.bomDocumentId;
                uploadFile.BomDocumentType = request.bomDocumentType;
                uploadFile.ProjectName = request.projectName;
                uploadFile.FilePath = listFile.filePath;
                uploadFile.FileType = listFile.fileType;
                uploadFile.Status = EUploadStatus.New;
                uploadFile.DateAdded = DateTime.Now;
                uploadFile.FileDelete = listFile.delete;

                // Case-sensitive match: only a type of exactly "Thumbnail" goes to the file
                // system, whatever storage the request named.
                if (String.Equals("Thumbnail", uploadFile.FileType))
                    uploadFile.Storage = EStorageType.FileSystem;
                else
                    uploadFile.Storage = request.storageType;

                Log.Debug("UploaderService.AddFilesToDb() Add source id '{0}' for file '{1}'", listFile.sourceId, listFile.filePath);
                list.Add(uploadFile);
            }
            lock (_dbLock)
            {
                Db.UploadFiles.AddRange(list);
                Db.SaveChanges();
            }

            return list;
        }

        /// <summary>
        /// A null or empty list does nothing; after queuing, finished requests are pruned from the
        /// database.
        /// </summary>
        private static void AddFilesToQueue(List<Db.UploadFile> fileList)
        {
            if (fileList == null || fileList.Count == 0)
                return;

            ServiceWorker.AddFilesToQueue(fileList);
            CleanUpDB();
        }

        /// <summary>
        /// Records are saved before queuing, so a failed save queues nothing. If queuing fails, the
        /// saved records stay and are queued by RestoreWorkerState at the next process start.
        /// </summary>
        private static bool ProcessUploadFilesRequest(UploadFilesRequest request)
        {
            List<Db.UploadFile> fileList;
            try
            {
                fileList = AddFilesToDb(request);
            }
            catch (Exception e)
            {
                Log.Error(e, "UploaderService.ProcessUploadFilesRequest: Error saving files to database");
                return false;
            }

            try
            {
                AddFilesToQueue(fileList);
            }
            catch (Exception e)
            {
                Log.Error(e, "UploaderService.ProcessUploadFilesRequest: Error adding files to working Queue");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects a null or empty request, a missing document id or incomplete SelsaRix
        /// credentials. One file without a path or source id rejects the whole request.
        /// </summary>
        private bool CheckUploadFilesRequest(UploadFilesRequest request)
        {
            if (request == null || request.files == null || request.files.Count == 0)
            {
                Log.Warn("UploaderService.CheckUploadFilesRequest: Empty data");
                return false;
            }

            if (string.IsNullOrEmpty(request.bomDocumentId))
            {
                Log.Warn("UploaderService.CheckUploadFilesRequest: Empty BomDocumentId");
                return false;
            }

            if (string.IsNullOrEmpty(request.configuration.selsaRixUrl)
                || string.IsNullOrEmpty(request.configuration.selsaRixLogin)
                || string.IsNullOrEmpty(request.configuration.selsaRixPassword)
                )
            {
                Log.Warn("UploaderService.CheckUploadFilesRequest: Empty SelsaRix settings");
                return false;
            }

            foreach (var file in request.files)
            {
                if (string.IsNullOrEmpty(file.filePath))
                {
                    Log.Warn("UploaderService.CheckUploadFilesRequest: Empty file path");
                    return false;
                }
                if (string.IsNullOrEmpty(file.sourceId))
                {
                    Log.Warn("UploaderService.CheckUploadFilesRequest: Empty file source id");
                    return false;
                }
            }

            Log.Debug("UploaderService.CheckUploadFilesRequest: Request is ok");
            return true;
        }
    }
}
