/*
 * Part of the WCF service: it checks the local database at startup and hands out finished upload
 * requests. It reports whether the request at the head of the queue is done. Catalog, item,
 * document and project lookups go to a SelsaRixWebService cached per URL and login. It also
 * switches the background uploader on and off through ServiceWorker. Completed requests collect in
 * a static list shared by every service instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Threading;

using SelsaRix.GarmeTia;
using SelsaRix.GarmeTia.Models;
using SelsaRix.GarmeTia.Models.SelsaRixCatalog;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.GarmeTia.Models.SelsaRixItem;
using SelsaRix.GarmeTia.Models.SelsaRixProject;
using SelsaRix.UploaderStorage;
using SelsaRix.UploaderWcfServiceLibrary.Session;
using SelsaRix.UploaderWcfServiceLibrary.Db;
using SelsaRix.InternalLogger;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    public partial class UploaderService : IUploaderService
    {
        public static void Init()
        {
            // Replaces DbFactory's default folder; the context built on the first read of
            // DbFactory.Uploader uses whatever path is set at that time.
            DbFactory.BasePath = Environment.ExpandEnvironmentVariables("%LOCALAPPDATA%\\SelsaRix");

            Directory.CreateDirectory(DbFactory.BasePath);
            // The database file is only checked, not created: a missing uploader.db makes Init
            // throw, which in turn fails the host's constructor.
            if (!File.Exists(string.Concat(DbFactory.BasePath, "\\uploader.db")))
            {
                throw new Exception("Uploader database hasn't been initialized, please, contact support to proceed.");
            }
        }

        /// <summary>
        /// Static, so all service instances share it; RequestsCompleted locks on the list itself
        /// while draining it.
        /// </summary>
        private static readonly List<UploadFilesRequest> _completedFileUploadingRequests = new List<UploadFilesRequest>();
        public static List<UploadFilesRequest> CompletedFileUploadingRequests { get { return _completedFileUploadingRequests; } }

        public List<UploadFilesResponse> RequestsCompleted()
        {
            // The list is read and cleared under one lock, so a request completing meanwhile is kept
            // for the next call.
            List<UploadFilesResponse> result;
            lock (_completedFileUploadingRequests)
            {
                // Each request becomes a response that holds only its id and status.
                result = _completedFileUploadingRequests.ConvertAll(request => new UploadFilesResponse { RequestId = request.requestId, status = request.status });
                _completedFileUploadingRequests.Clear();
            }
            InternalLog.Log.Debug("UploaderService. RequestsCompleted BEGIN");
            return result;
        }


        public DataFilesResponse GetLoadedFiles(TimeSpan timeout)
        {
            var result = new DataFilesResponse();

            // Request may not exist at all
            if (Requests.Count == 0)
            {
                result.status = (int)EUploadStatus.Empty;
                return result;
            }

            // Try to get request in whatever states it is and return
            AutoResetEvent doneEvent;

            // Only the DoneEvent of the head request is read under the lock; the wait below
            // happens after the lock is released, so other threads can use the queue for the whole
            // timeout.
            lock (Requests)
            {
                // Checking request is in queue again; if not, we skip wait and return here
                if (Requests.Count == 0)
                {
                    result.status = (int)EUploadStatus.Empty;
                    return result;
                }

                // Request in queue, wait until processed
                doneEvent = Requests.Peek().DoneEvent;
            }

            // A signal within the timeout gives Shared, otherwise Processing. An AutoResetEvent
            // resets as it releases one waiter, so two callers waiting on the same head get one
            // signal between them.
            result.status = (int)(doneEvent.WaitOne(timeout) ? EUploadStatus.Shared : EUploadStatus.Processing);
            return result;
        }

        public EProjectResponse GetProject(ProjectGetByIdRequest request)
        {
            // The client comes from SelsaRixRequestCache by URL and login only; every lookup below
            // follows the same pattern.
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetProjectById(request.ProjectId);
        }

        public ItemGetResponse GetItemById(ItemGetByIdRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetItemById(request.ItemId);
        }

        public ItemGetResponse GetItemByPartNumber(ItemGetByPartNumberRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetItemByPartNumber(request.PartNumber);
        }

        public ItemGetResponse GetItemByLink(ItemGetByLinkRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetItemByLink(request.Link);
        }

        public DocumentGetResponse GetDocumentById(DocumentGetByIdRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetDocumentById(request.DocumentId);
        }

        public DocumentGetResponse GetDocumentByLink(DocumentGetByLinkRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetDocumentByLink(request.Link);
        }

        public ECatalogResponse GetCatalogs(CatalogGetByRequest request)
        {
            var api = SelsaRixRequestCache.GetApiById(request.SelsaRixUrl, request.SelsaRixLogin);
            return api.GetCatalogs(request.organizationId);
        }

        public bool DisableUploadFiles()
        {
            InternalLog.Log.Debug("UploaderService. DisableUploadFiles BEGIN");
            // Cancels the worker; queued contexts stay in the collection and are picked up again
            // after EnableUploadFiles.
            ServiceWorker.StopUploadingProcess();
            return true;
        }

        public bool EnableUploadFiles()
        {
            InternalLog.Log.Debug("UploaderService. EnableUploadFiles BEGIN");
            // Restarts the worker only if it has ended or was cancelled; this method and
            // DisableUploadFiles both return true.
            ServiceWorker.StartUploadingProcess();
            return true;
        }

        private bool AddFilesToQueue(IEnumerable<Db.UploadFile> files)
        {
            // False means a group of files failed to enqueue and its files were reported as
            // UploadError.
            return ServiceWorker.AddFilesToQueue(files);
        }

        public SelsaRixObjectsResponse ParseSelsaRixObjects(string pathToFile)
        {
            return FileParser.GetRequestObjects(pathToFile);
        }

        public bool Companion_Open(string version)
        {
            // for bom4x - open file;
            // for bom3x - ReadCustomer
            return true;
        }

        public bool Companion_Save(string newFilePath)
        {
            // for bom4x - save file as newFilePath;
            // for bom3x - WriteCustomer
            return true;
        }

        public bool Companion_Close()
        {
            // for bom4x - active document close;
            // for bom3x - nothing
            return true;
        }

        public bool Companion_StartAnIndexing(UploadFilesRequest request, out UploadFilesResponse response)
        {
            response = new UploadFilesResponse();
            response.filesToMatch.AddRange(new[] { new UploadMatchResponse
            {
                filePaths = new [] { "c:\\SelsaRix\\File0_path.sldasm" },
                SourceDocumentId = "50DF02BD-2CA6-4DE1-BD23-56003696B02D"
            },
                new UploadMatchResponse
                {
                    filePaths = new [] { "c:\\SelsaRix\\File1_path.sldasm" },
                    SourceDocumentId = "1B8B29F7-58DE-4E01-8348-C84B37DB8686"
                },
                new UploadMatchResponse
                {
                    filePaths = new [] { "c:\\SelsaRix\\File2_path.sldasm" },
                    SourceDocumentId = "FC368AF4-B409-4CBE-A1BB-AA1167362070"
                }});
            return true;
        }

        public bool Companion_ConfirmAnIndexing(ConfirmUploadFilesRequest request)
        {
            return true;
        }
    }
}
