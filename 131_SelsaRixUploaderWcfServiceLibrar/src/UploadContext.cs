/*
 * Holds one storage's queue of upload records and drains it on a background task. Each head file
 * is uploaded and shared if it is still New, then recorded as processed and only then dequeued.
 * Every status change is copied to queued records with the same path and project name and raised
 * through OnStateChanged. When no other queued file shares the request id, storage references are
 * set for that request's processed files and statuses are raised from what storage filled in.
 * OnRequestProcessed then fires. The queue object locks all queue access, and the processed list
 * has its own lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SelsaRix.InternalLogger;
using SelsaRix.UploaderStorage;
using SelsaRix.UploaderWcfServiceLibrary.Db;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    internal class UploadContext: IDisposable
    {
        private string _id;
        /// <summary>
        /// Files already handled whose request still has files waiting; each request's entries are
        /// removed once the whole request completes.
        /// </summary>
        private List<Db.UploadFile> _processedFiles;
        /// <summary>
        /// Also used as the lock object for every queue read and write; the file being worked on
        /// stays at the head until it is finished.
        /// </summary>
        private Queue<Db.UploadFile> _queue;
        private IStorage _storage;

        public bool IsActive { get; private set; }

        public event Action<Db.UploadFile, EUploadStatus> OnStateChanged;
        public event Action<Db.UploadFile> OnFileProcessed;
        public event Action<string, List<Db.UploadFile>> OnRequestProcessed;

        public string Id { get { return _id; } }
        public EStorageType StorageType { get { return _storage.Type; }}
        public int Size { get { lock (_queue) { return _queue.Count; } } }

        public UploadContext(IStorage storage, string id)
        {
            _queue = new Queue<Db.UploadFile>();
            _processedFiles = new List<Db.UploadFile>();
            _storage = storage;
            _id = id;
            Log.Debug("UploadContext. ctr(). storage:'{0}'. id:'{1}'", _storage, _id);
        }

        /// <summary>
        /// Disposes the storage passed to the constructor, so the context owns it; files still
        /// queued are dropped unprocessed.
        /// </summary>
        public void Dispose()
        {
            Log.Debug(string.Format("UploadContext.Dispose(). Starts. id:'{0}'. count:'{1}'", _id, _queue.Count));

            _storage.Dispose();
            _queue.Clear();
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", StorageType, Id);
        }

        /// <summary>
        /// Returns the queue length after the add, e.g. adding to a queue of 2 returns 3.
        /// </summary>
        public int AddFile(Db.UploadFile file)
        {
            lock (_queue)
            {
                _queue.Enqueue(file);
                Log.Debug("UploadContext.AddFile(). new File added. id:'{0}'. path:'{1}'", _id, file.FilePath);
                return _queue.Count;
            }
        }

        public int AddRange(IEnumerable<Db.UploadFile> files)
        {
            // The whole batch is enqueued under one lock, so the processing loop sees either none
            // or all of it; an empty sequence just returns the current count.
            lock (_queue)
            {
                foreach (var f in files)
                {
                    _queue.Enqueue(f);
                    Log.Debug("UploadContext.AddFile(). new File added. id:'{0}'. path:'{1}'", _id, f.FilePath);
                }
                return _queue.Count;
            }
        }

        /// <summary>
        /// Sets the status and raises the event, then spreads the new state to queued records with
        /// the same path and project. Those copies also take this file's storage id and link.
        /// </summary>
        private void ChangeState(Db.UploadFile file, EUploadStatus state)
        {
            Log.Debug("UploadContext.ChangeState(). id:'{0}'. filePath:'{1}'. state:'{2}'", _id, file.FilePath, state);

            file.Status = state;
            if (OnStateChanged != null)
                OnStateChanged(file, state);
            List<Db.UploadFile> allFiles;
            lock (_queue)
            {
                // A snapshot is taken under the lock so events fire outside it; e.g. two requests
                // queuing the same path and project: uploading the first marks the second
                // Uploaded, so the loop later skips its upload.
                allFiles = _queue.Where(f => string.Equals(f.FilePath, file.FilePath)).Where(f => string.Equals(f.ProjectName, file.ProjectName)).ToList();
            }
            // Records already in this state are skipped, which also excludes the file itself.
            foreach (var f in allFiles)
                if (f.Status != state)
                {
                    f.StorageId = file.StorageId;
                    f.StorageLink = file.StorageLink;
                    f.Status = state;
                    if (OnStateChanged != null)
                        OnStateChanged(f, state);
                }
        }

        /// <summary>
        /// Records a finished file and, if it was the last queued file of its request, completes
        /// that request.
        /// </summary>
        private void MarkAsProcessed(Db.UploadFile file)
        {
            lock (_processedFiles)
            {
                _processedFiles.Add(file);
            }

            if (OnFileProcessed != null)
                OnFileProcessed(file);

            string requestId = file.RequestId;
            bool finished;
            lock (_queue)
            {
                // The current file is still at the queue head, so it is excluded by Id; e.g.
                // request R with queued A and B: after A, B remains and A waits in the list; after
                // B, nothing remains and A and B are completed together.
                finished = !_queue.Where(f => f.Id != file.Id).Any(f => string.Equals(requestId, f.RequestId));
            }

            if (!finished)
                return;

            var listToProcess = _processedFiles.Where(f => string.Equals(requestId, f.RequestId)).ToList();

            List<IStorageFileAdapter> toStore;
            try
            {
                toStore = listToProcess.Select(f => new IStorageFileAdapter(f)).ToList();
                // The adapters let storage write ids and links directly into the records.
                _storage.SetReferences(toStore);
            }
            catch (Exception e)
            {
                // On failure the status upgrade below is skipped, but the files are still removed
                // and the request event still fires.
                toStore = new List<IStorageFileAdapter>(0);
                Log.Warn(e, "Storage references cannot be updated due to internal error.");
            }

            foreach (var f in toStore)
            {
                Db.UploadFile dbFile = f.AsDbFile();
                // Relies on the enum order: a record with an id but a lower status becomes
                // Uploaded, and one with a link at or below Shared becomes Shared, so an already
                // Shared file raises its event again.
                if (!string.IsNullOrEmpty(dbFile.StorageId) && dbFile.Status < EUploadStatus.Uploaded)
                    ChangeState(dbFile, EUploadStatus.Uploaded);
                if (!string.IsNullOrEmpty(dbFile.StorageLink) && dbFile.Status <= EUploadStatus.Shared)
                    ChangeState(dbFile, EUploadStatus.Shared);
            }

            // Keeps the list limited to requests that still have queued files.
            lock (_processedFiles)
            {
                foreach (var f in listToProcess)
                {
                    _processedFiles.Remove(f);
                }
            }

            if (OnRequestProcessed != null)
                OnRequestProcessed(requestId, listToProcess);
        }

        /// <summary>
        /// Async void: the caller gets control back at the await, and IsActive stays true while the
        /// background task runs. The finally resets it on every exit, including the early return on
        /// an empty queue.
        /// </summary>
        public async void StartProcessing(CancellationToken cancellationToken)
        {
            try
            {
                if (Size == 0)
                    return;
                
                IsActive = true;

                await Task.Factory.StartNew(() =>
                {
                    StartProcessingInternal(cancellationToken);
                }, cancellationToken);
            }
            finally
            {
                IsActive = false;
            }
        }

        /// <summary>
        /// Works one file at a time: peek, process, mark processed, then dequeue. Cancellation is
        /// checked only between files, so a file already started is finished.
        /// </summary>
        private void StartProcessingInternal(CancellationToken cancellationToken)
        {
            Log.Debug(string.Format("UploadContext.StartProcessing(). Starts. id:'{0}'. count:'{1}'", _id, _queue.Count));
            if (cancellationToken.IsCancellationRequested)
                return;

            do
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                Db.UploadFile file;

                lock (_queue)
                {
                    if (_queue.Count == 0)
                        break;

                    // Peek rather than Dequeue keeps the file counted in Size and visible to the
                    // request completion check while it is handled.
                    file = _queue.Peek();
                }
                Log.Debug(string.Format("UploadContext.StartProcessing(). Peek file. id:'{0}'. count:'{1}' '{2}'", _id, Size, file.FilePath));

                // Files whose status was already set, such as duplicates updated by ChangeState or
                // records restored with an earlier status, are not uploaded again but are still
                // marked processed.
                if (file.Status == EUploadStatus.New)
                {
                    ProcessFile(file);
                    Log.Debug(string.Format("UploadContext.StartProcessing(). ProcessFile file. id:'{0}'. count:'{1}' '{2}'", _id, Size, file.FilePath));
                }
                MarkAsProcessed(file);
                Log.Debug(string.Format("UploadContext.StartProcessing(). MarkAsProcessed file. id:'{0}'. count:'{1}' '{2}'", _id, Size, file.FilePath));

                lock (_queue)
                {
                    // Removes the head, which is the file just handled as long as nothing else
                    // changed the queue head meanwhile.
                    file = _queue.Dequeue();
                }
                Log.Debug(string.Format("UploadContext.StartProcessing(). Dequeue. id:'{0}'. count:'{1}'. '{2}'", _id, Size, file.FilePath));

            } while (Size != 0);

            Log.Debug(string.Format("UploadContext.StartProcessing(). Finished. id:'{0}'. count:'{1}'", _id, _queue.Count));
        }

        /// <summary>
        /// Moves a file through InProgress to Uploaded and then Shared, or stops at one error
        /// status; nothing is rethrown, so the loop goes on to the next file.
        /// </summary>
        private void ProcessFile(Db.UploadFile file)
        {
            if (file == null)
            {
                Log.Warn("UploadContext.ProcessFile(). Empty file extracted from queue. id:'{0}'", _id);
                return;
            }
            ChangeState(file, EUploadStatus.InProgress);

            // A missing file gets FileError without calling storage.
            if (!File.Exists(file.FilePath))
            {
                ChangeState(file, EUploadStatus.FileError);
                Log.Warn("UploadContext.ProcessFile(). File is not exist anymore. id:'{0}'. filePath:'{1}'", _id, file.FilePath);
                return;
            }
            try
            {
                Log.Trace("UploadContext.ProcessFile(). Starting uploading. id:'{0}'. filePath:'{1}'", _id, file.FilePath);

                IStorageFile storageFile = new IStorageFileAdapter(file);

                string fileId = _storage.Upload(storageFile, file.ProjectName);
                // An empty id counts as a failed upload, and no share is attempted.
                if (string.IsNullOrEmpty(fileId))
                {
                    ChangeState(file, EUploadStatus.UploadError);
                    return;
                }
                file.StorageId = fileId;
                ChangeState(file, EUploadStatus.Uploaded);

                string fileLink = _storage.Share(storageFile);
                // A failed share leaves the file at Uploaded, not in an error state.
                if (!string.IsNullOrEmpty(fileLink))
                {
                    file.StorageLink = fileLink;
                    ChangeState(file, EUploadStatus.Shared);
                }

                Log.Debug("UploadContext.ProcessFile(): Uploaded to storage and shared. id:'{0}'. filePath:'{1}'. link:'{2}'", _id, file.FilePath, fileLink);
            }
            catch (APIUnauthorizedException e)
            {
                Log.Error(e, "UploadContext.ProcessFile(): Exception occurred while uploading file. id:'{0}'. file:'{1}", _id, file.FilePath);
                ChangeState(file, EUploadStatus.AuthorizationError);
            }
            catch (InsufficientStorageException e)
            {
                Log.Error(e, "UploadContext.ProcessFile(): Exception occurred while uploading file. id:'{0}'. file:'{1}", _id, file.FilePath);
                ChangeState(file, EUploadStatus.InsufficientStorage);
            }
            catch (Exception e)
            {
                Log.Error(e, "UploadContext.ProcessFile(): Exception occurred while uploading file. id:'{0}'. file:'{1}", _id, file.FilePath);
                ChangeState(file, EUploadStatus.UploadError);
            }
        }
    }
}
