/*
 * Runs uploads in the background: files are grouped into upload contexts per storage and request,
 * kept in one shared collection, and a worker task hands each idle context to StartProcessing
 * until the collection is empty. AddFilesToQueue fills the collection and restarts the worker when
 * it has ended, while StopUploadingProcess cancels it through the shared CancellationTokenSource.
 * Context events are forwarded through OnFileProcessed and OnQueueProcessed. When a file reaches
 * Shared, its storage link is written back to the remote document with a cached, logged-in
 * SelsaRixWebService.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia;
using SelsaRix.UploaderStorage;
using SelsaRix.UploaderWcfServiceLibrary.Db;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    class ServiceWorker
    {
        /// <summary>
        /// Replaced on each restart of the worker; the static constructor creates the first one, so
        /// Stop can cancel it straight away.
        /// </summary>
        public static CancellationTokenSource CancellationTokenSource;
        /// <summary>
        /// Cleared by StopUploadingProcess; while false the worker loop exits and AddFilesToQueue
        /// leaves the worker stopped.
        /// </summary>
        private static bool _active = true;
        private static Task _threadWorker;
        private static SynchronizedCollection<UploadContext> _uploadQueue = new SynchronizedCollection<UploadContext>();
        /// <summary>
        /// Web service clients keyed by URL, login and password joined together, so files that
        /// share one configuration reuse one login.
        /// </summary>
        private static readonly QueueDictionary<string, SelsaRixWebService> _bomApiHash = new QueueDictionary<string, SelsaRixWebService>(5);
   
        public static bool IsActive => _active;

        public static IEnumerable<UploadContext> UploadQueue => _uploadQueue;

        static ServiceWorker()
        {
            StartUploadingProcess();
        }

        public static void StopUploadingProcess()
        {
            _active = false;
            CancellationTokenSource.Cancel();
        }

        public static void StartUploadingProcess()
        {
            _active = true;
            // A new worker starts only if none exists, the old one ended in any way, or
            // cancellation was requested; a running, uncancelled worker picks up new contexts on
            // its own.
            if (_threadWorker == null ||
                _threadWorker.IsFaulted ||
                _threadWorker.IsCompleted ||
                _threadWorker.IsCanceled ||
                CancellationTokenSource.IsCancellationRequested)
            {
                if (_threadWorker != null)
                {
                    // After a cancel the old loop may still be running; waiting for it to leave
                    // keeps two workers from draining the same collection.
                    Task.WaitAny(_threadWorker);
                    _threadWorker.Dispose();
                    Log.Debug("ServiceWorker.GetUploadQueueSize: Task disposed. taskId:'{0}'.", _threadWorker.Id);
                }

                CancellationTokenSource = new CancellationTokenSource();
                // Provide a task and wait for completion
                _threadWorker = Task.Factory.StartNew(action: UploadFiles, cancellationToken: CancellationTokenSource.Token);
                
                Log.Debug("ServiceWorker.GetUploadQueueSize: new Task started. id:'{0}'. status:'{1}'", _threadWorker.Id, _threadWorker.Status);
            }
        }

        public static bool AddFilesToQueue(IEnumerable<Db.UploadFile> files)
        {
            // Example: Dropbox files with RequestId r1 and r2 form the groups Dropbox_r1 and
            // Dropbox_r2, and each group is handled by its own context.
            var filesGroupedByStorage = files.GroupBy(f => $"{f.Storage}_{f.RequestId}");
            foreach (var fileGroup in filesGroupedByStorage)
            {
                var queueId = fileGroup.Key;
                var q = fileGroup.ToList();

                if (q.Count != 0)
                {
                    try
                    {
                        // A context with the same key that is still in the collection takes the
                        // new files, so a request sent in several calls shares one context.
                        var queue = _uploadQueue.FirstOrDefault(c => string.Equals(queueId, c.Id));
                        if (queue == null)
                        {
                            var f = q.First();
                            // Storage and configuration come from the first file of the group,
                            // because the key only fixes storage and request.
                            queue = new UploadContext(IStorageHelper.CreateStorage(f.Storage, f.Configuration), queueId);
                            queue.OnStateChanged += Queue_OnFileStateChanged;
                            queue.OnFileProcessed += Queue_OnFileProcessed;
                            queue.OnRequestProcessed += Queue_OnQueueProcessed;

                            _uploadQueue.Add(queue);
                            Log.Debug($"ServiceWorker.EnqueueUploadFiles(). new uploading queue({queue.StorageType}:{queue.Id}) initialized");
                        }
                        queue.AddRange(q);
                    }
                    catch (Exception e1)
                    {
                        // A failure marks every file of this group as UploadError, reports those
                        // files and the group as processed, then returns false at once: later
                        // groups are not added, while groups added before stay queued.
                        q.ForEach(file =>
                        {
                            file.Status = EUploadStatus.UploadError;
                            Queue_OnFileProcessed(file);
                        });
                        Queue_OnQueueProcessed(queueId, q);
                        Log.Error(e1, "ServiceWorker.EnqueueUploadFiles() queue initialization");
                        return false;
                    }
                }
            }

            // Empty input also reaches this point and returns true.
            if (_active)
            {
                StartUploadingProcess();
            }

            return true;
        }

        private static void UploadFiles()
        {
            Log.Debug($"ServiceWorker.UploadFiles() _uploadQueue size:'{_uploadQueue.Count}'.");

            // Ends once the collection is empty, so the task completes and the next
            // AddFilesToQueue starts a fresh one.
            while (_uploadQueue.Any())
            {
                // Only contexts whose IsActive is false are picked; when there is none, the loop
                // sleeps 200 ms and looks again.
                var queue = _uploadQueue.FirstOrDefault(q => !q.IsActive);
                Log.Debug("ServiceWorker.UploadFiles() ANY queue:'{0}'. size:'{1}'.", queue, _uploadQueue.Count);
                if (!_active || CancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                if (queue == null)
                {
                    Thread.Sleep(200);
                }
                else
                {
                    try
                    {
                        Log.Debug("ServiceWorker.UploadFiles() StartProcessing queue:'{0}'. size:'{1}'.", queue, queue.Size);
                        // Exceptions from a context are logged and the loop moves on, so one
                        // failing context does not stop the others.
                        queue.StartProcessing(CancellationTokenSource.Token);
                    }
                    catch (Exception e2)
                    {
                        Log.Error(e2, "ServiceWorker.UploadFiles() Exception occurred. queue:'{0}'. size:'{1}'.", queue, queue.Size);
                    }

                    // A drained context is removed, then its size is checked again: if
                    // AddFilesToQueue added files in between, it goes back into the collection,
                    // otherwise it is disposed.
                    if (queue.Size == 0)
                    {
                        _uploadQueue.Remove(queue);
                        Log.Debug($"ServiceWorker.UploadFiles() Dispose uploadQueue. context:'{queue}'. _uploadQueue:'{queue.Size}'");
                        if (queue.Size == 0)
                        {
                            queue.Dispose();
                            Log.Debug("ServiceWorker.UploadFiles() Dispose finished. queue:'{0}'. size:'{1}'", queue, _uploadQueue.Count);
                        }
                        else
                        {
                            _uploadQueue.Add(queue);
                        }
                        
                    }
                }
            }

            Log.Debug($"ServiceWorker.UploadFiles()File processing finished. _uploadQueue size:'{_uploadQueue.Count}'.");
        }

        private static void Queue_OnQueueProcessed(string requestId, IEnumerable<Db.UploadFile> files)
        {
            OnQueueProcessed?.Invoke(requestId, files);
        }

        private static void Queue_OnFileProcessed(Db.UploadFile file)
        {
            OnFileProcessed?.Invoke(file);
        }

        private static void Queue_OnFileStateChanged(Db.UploadFile file, EUploadStatus status)
        {
            // Only the Shared state starts the reference update; every other state is ignored
            // here.
            switch (status)
            {
                case EUploadStatus.Shared:
                    SetSelsaRixReference(file);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Builds the label for the reference. With no FileType, a path ending in .pdf (any case)
        /// gives PDF and anything else gives CAD. On Dropbox, CAD gives "3D View" and any other
        /// type gives names such as "PDF File". On other storages the storage name is appended; for
        /// example, a .step file on Thumbnails gives "CAD File in Thumbnails".
        /// </summary>
        private static string GetSelsaRixReferenceName(Db.UploadFile file)
        {
            var fileTypeLowercase = String.IsNullOrEmpty(file.FileType) ? null : file.FileType;

            string fileType;
            if (string.IsNullOrEmpty(fileTypeLowercase))
            { 
                fileType = string.Equals(Path.GetExtension(file.FilePath), ".PDF", StringComparison.CurrentCultureIgnoreCase) ? "PDF" : "CAD";
            }
            else
            {
                fileType = fileTypeLowercase;
            }

            if (EStorageType.Dropbox == file.Storage)
            {
                switch (fileType)
                {
                    case "CAD":
                        return "3D View";
                    default:
                        return $@"{fileType} File";
                }
            }

            return $"{fileType} File in {file.Storage}";
        }

        private static void SetSelsaRixReference(Db.UploadFile file)
        {
            try
            {
                string fileName = GetSelsaRixReferenceName(file);
                // This holds the file name taken from FilePath, which is sent as fileName in the
                // reference.
                string fileType = Path.GetFileName(file.FilePath);
                string link = file.StorageLink;

                // Without a link nothing is sent and the file's status is left unchanged.
                if (String.IsNullOrWhiteSpace(link))
                {
                    Log.Debug("ServiceWorker.SetSelsaRixReference() Nothing to update link is empty. propName:'{0}'. fileName:'{1}'. fileLink:'{2}'.", fileName, fileType, link);
                    return;
                }

                var configuration = file.Configuration;

                string cacheKey = configuration.SelsaRixUrl + configuration.SelsaRixLogin + configuration.SelsaRixPassword;

                SelsaRixWebService bomApi;
                _bomApiHash.TryGetValue(cacheKey, out bomApi);

                // A cached client whose token is no longer valid is refreshed in place before use.
                if (bomApi != null && !bomApi.IsTokenValid())
                {
                    // procedure can throw an exception if token cannot be refreshed
                    // in this case, we need to clear api data from the cache
                    bomApi.GetToken(true);
                }

                if (bomApi == null)
                {
                    bomApi = new SelsaRixWebService(configuration.SelsaRixLogin, configuration.SelsaRixPassword, configuration.SelsaRixUrl);
                    // procedure can throw an exception if cannot login to SelsaRix
                    // in this case we will not catch up api and nothing will be added to the cache.
                    // next time code will try to login again
                    bomApi.GetToken(true);

                    _bomApiHash.Add(cacheKey, bomApi);
                }

                // One item with one reference: the file's SourceId, the label above, the file name
                // and the storage link.
                UploadFileRefsStructure refStruct = new UploadFileRefsStructure();
                string sourceId = file.SourceId;
                
                Log.Debug("ServiceWorker.SetSelsaRixReference() sourceId: '{0}'; propertyName: '{1}'; fileName: '{2}'; fileLink: '{3}'", sourceId, fileName, fileType, link);
                
                var newItem = new UploadFileRefsStructure.ReferenceItem()
                {
                    sourceId = sourceId,
                    fileRefs =
                    {
                        new UploadFileRefsStructure.FileReference
                        {
                            propertyName = fileName,
                            fileName = fileType,
                            fileLink = link
                        }
                    }
                };

                refStruct.items.Add(newItem);

                var json = JSONSerializaer.Serialize(refStruct);
                Log.Debug("ServiceWorker.SetSelsaRixReference() bomDocumentId:'{0}'. json: '{1}'", file.BomDocumentId, json);
                
                var result = bomApi.UpdateFileRefs(file.BomDocumentId, file.BomDocumentType, json);
                // The file ends as Completed only when the remote update reports success; a false
                // result, or any exception including a failed login, leaves it as RefError.
                file.Status = result ? EUploadStatus.Completed : EUploadStatus.RefError;
                Log.Debug("ServiceWorker.SetSelsaRixReference() File references updated. storage:'{0}'. state:'{1}'. path:'{2}'", file.Storage, file.Status, file.FilePath);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "ServiceWorker.SetSelsaRixReference(). Exception occurred while updating file references. storage:'{0}'. state:'{1}'. path:'{2}'", file.Storage, file.Status, file.FilePath);
                file.Status = EUploadStatus.RefError;
            }
        }

        /// <summary>
        /// Raised for each file a context reports, and for each file of a group that fails to
        /// enqueue.
        /// </summary>
        public static event Action<Db.UploadFile> OnFileProcessed;
        /// <summary>
        /// Raised with the group key and its files when a context reports a request done, or when
        /// enqueuing that group fails.
        /// </summary>
        public static event Action<string, IEnumerable<Db.UploadFile>> OnQueueProcessed;
    }
}
