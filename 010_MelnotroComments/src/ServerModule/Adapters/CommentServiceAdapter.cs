/*
 * Serves the host's ICommentService calls by translating between its interface objects and the
 * internal CommentThread model. Most calls turn a managed project GUID into a per-project provider
 * through GetProvider, and unwrap thread adapters with ToObject before handing the model to that
 * provider. Query results are wrapped in CommentThreadGraphicalAdapter or
 * CommentThreadListAdapter, together with the provider's ProjectInfo and the user manager, so
 * assignees can be resolved later. Popup calls go to the UI service once the UI synchronization
 * context is set up. Drawing-item placement start and end are raised as document service events,
 * and drawing-item carriers are created lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Rt_Comments.Interfaces;

using RT_ClientServerInterface;
using RtPoint = Basic.TPoint;

using Melnotro.Dxp.Classes;

using Melnotro.Comments.Helpers;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.ServerModule.IppIntegration;

using RT_Workspace;

namespace Melnotro.Comments.ServerModule.Adapters
{
    class CommentServiceAdapter : ICommentService
    {
        private const int OfflineCommentsLimit = 3;
        private readonly ICommentServiceInternal commentService;
        private readonly ICommentDocumentService documentService;
        private readonly ICommentUIService commentUIService;
        private readonly IUserManagerService userManagerService;
        private readonly IUserConnectionsProvider userConnectionsProvider;

        /// <summary>
        /// Two-level cache from document kind, then item type, to a carrier. Once a carrier is
        /// created, GetDrawingItemCarrier returns that same instance for every later request with
        /// the same pair.
        /// </summary>
        private readonly Dictionary<string, Dictionary<TDrawingItemType, ICommentDrawingItemCarrier>> drawingItemCarriers =
             new Dictionary<string, Dictionary<TDrawingItemType, ICommentDrawingItemCarrier>>();

        public CommentServiceAdapter(ICommentServiceInternal commentService
            , ICommentDocumentService documentService
            , ICommentUIService commentUIService
            , IUserManagerService userManagerService
            , IUserConnectionsProvider userConnectionsProvider)
        {
            this.commentService = commentService;
            this.documentService = documentService;
            this.commentUIService = commentUIService;
            this.userManagerService = userManagerService;
            this.userConnectionsProvider = userConnectionsProvider;
        }

        /// <summary>
        /// Maps a managed project GUID to the internal per-project provider. When no project
        /// matches, projectInfo is null and is passed on unchanged, so callers here treat a null
        /// provider as a normal outcome.
        /// </summary>
        private IProjectCommentServiceInternal GetProvider(string managedProjectGuid)
        {
            var project = EdpHelper.GetProjectByManagedProjectGuid(managedProjectGuid);
            var projectInfo = project?.GetProjectInfo();
            return this.commentService.GetProvider(projectInfo);
        }

        #region ICommentService

        /// <summary>
        /// Returns true only when the project is an IProject, is not a free-documents project, and
        /// EdpHelper.ConnectionProvidesCommenting accepts its current connection state. message is
        /// always left null, and the document arguments are not consulted.
        /// </summary>
        public bool CommentingAvailable(IDXPProject dxpProject, string documentUniqueId, string documentName, out string message)
        {
            message = null;
            var edpProject = dxpProject as IProject;
            if (edpProject == null)
                return false;

            var isCommentingAvailable = false;
            if (!edpProject.IsFreeDocumentsProject())
            {
                IProjectInfo projectInfo = edpProject.GetProjectInfo();
                ConnectionState state = userConnectionsProvider.GetState(projectInfo);
                isCommentingAvailable = EdpHelper.ConnectionProvidesCommenting(state);
            }

            return isCommentingAvailable;
        }

        public bool CommentsFeatureAvailable(string documentKind, out string featureState)
        {
            return userConnectionsProvider.IsCommentsFeatureAvailableForDocument(documentKind, out featureState);
        }

        public ICommentThreadGraphical CreateCommentThreadGraphical()
        {
            var commentThread = CommentThreadGraphical.CreateNew();
            return new CommentThreadGraphicalAdapter(commentThread, null, this.userManagerService);
        }

        /// <summary>
        /// Works only for adapters that implement IAdapter and wrap a CommentThread. Any other
        /// ICommentThread makes one of the casts throw InvalidCastException.
        /// </summary>
        private CommentThread ToObject(ICommentThread commentThread)
        {
            return (CommentThread)((IAdapter)commentThread).AdaptedObject;
        }

        /// <summary>
        /// The thread's EntityId is used as the managed project GUID. The screenshot is attached
        /// before OnCreateCommentThread, so the provider receives it at creation; a bitmap handle
        /// of 0 attaches null.
        /// </summary>
        public void AddCommentThread(ICommentThread commentThread, uint bitmap)
        {
            var provider = this.GetProvider(commentThread.GetEntityId());
            var threadObject = this.ToObject(commentThread);
            threadObject.DesignScreenshotImageData = this.GetImageDataFromHbitmap(bitmap);
            provider.OnCreateCommentThread(threadObject);
        }

        /// <summary>
        /// Encodes the bitmap behind a GDI handle as PNG bytes through a MemoryStream. Handle 0
        /// means no screenshot and yields null.
        /// </summary>
        private byte[] GetImageDataFromHbitmap(uint handle)
        {
            byte[] imageData = null;
            if (handle != 0)
            {
                Bitmap bitmap = Image.FromHbitmap(new IntPtr((int)handle));
                if (bitmap != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        imageData = ms.ToArray();
                    }
                }
            }
            return imageData;
        }

        /// <summary>
        /// The local update through OnUpdateCommentThread always runs first. The server push
        /// follows only for threads that are not new and only when the project is online. Because
        /// the method is async void, the caller returns at the await and never sees the server
        /// result; exceptions are logged here.
        /// </summary>
        public async void UpdateCommentThread(ICommentThread commentThread)
        {
            IProjectCommentServiceInternal provider = this.GetProvider(commentThread.GetEntityId());
            var threadObject = this.ToObject(commentThread);
            provider.OnUpdateCommentThread(threadObject);

            if (threadObject.IsNew || provider.ProjectInfo.IsOffline)
            {
                return;
            }

            try
            {
                await provider.UpdateCommentThreadAsync(threadObject);
            }
            catch (Exception ex)
            {
                Melnotro.Dxp.Classes.Logger.Error(ex);
            }
        }

        /// <summary>
        /// Only polylines are supported, and they default to red with a medium line size. Any other
        /// type throws NotImplementedException.
        /// </summary>
        private ICommentDrawingItemCarrier CreateDrawingItemCarrier(TDrawingItemType itemType)
        {
            if (itemType == TDrawingItemType.tditPolyline)
            {
                return new CommentPolylineDrawingItemCarrierAdapter(
                    new CommentPolylineDrawingItemCarrier
                    {
                        Color = Helper.ToDelphiColor(Color.Red),
                        LineSize = TDrawingLineSize.dlzMedium
                    });
            }
            throw new NotImplementedException(itemType.ToString());
        }

        /// <summary>
        /// Creates the inner dictionary and the carrier on first use. For an unsupported type,
        /// CreateDrawingItemCarrier throws before anything is cached, which leaves an empty inner
        /// dictionary for that kind; the next call throws again.
        /// </summary>
        public ICommentDrawingItemCarrier GetDrawingItemCarrier(string documentKind, TDrawingItemType itemType)
        {
            Dictionary<TDrawingItemType, ICommentDrawingItemCarrier> itemTypes;
            if (!this.drawingItemCarriers.TryGetValue(documentKind, out itemTypes))
            {
                itemTypes = new Dictionary<TDrawingItemType, ICommentDrawingItemCarrier>();
                this.drawingItemCarriers.Add(documentKind, itemTypes);
            }

            ICommentDrawingItemCarrier itemCarrier;
            if (!itemTypes.TryGetValue(itemType, out itemCarrier))
            {
                itemCarrier = this.CreateDrawingItemCarrier(itemType);
                itemTypes.Add(itemType, itemCarrier);
            }

            return itemCarrier;
        }

        /// <summary>
        /// Raises Started for this thread; OnEndDrawingItemPlaceProcess raises the matching
        /// Finished.
        /// </summary>
        public void OnBeginDrawingItemPlaceProcess(string commentThreadId)
        {
            documentService.RaiseDrawingItemPlaceProcessEvent(
                new DrawingItemPlaceProcessEventArgs(commentThreadId, DrawingItemPlaceProcessStatus.Started));
        }

        public void OnEndDrawingItemPlaceProcess(string commentThreadId)
        {
            documentService.RaiseDrawingItemPlaceProcessEvent(
                new DrawingItemPlaceProcessEventArgs(commentThreadId, DrawingItemPlaceProcessStatus.Finished));
        }

        /// <summary>
        /// Accepts a null provider. The result is false with a null thread both when the provider
        /// is missing and when the provider has no thread with this id.
        /// </summary>
        private bool GetCommentThread(IProjectCommentServiceInternal provider
            , string threadId, out CommentThread commentThread)
        {
            commentThread = provider?.GetCommentThread(threadId);
            return commentThread != null;
        }

        private bool GetCommentThread(string managedProjectGuid, string threadId
            , out CommentThread commentThread)
        {
            IProjectCommentServiceInternal provider = this.GetProvider(managedProjectGuid);
            return this.GetCommentThread(provider, threadId, out commentThread);
        }

        /// <summary>
        /// Returns null when the thread is not found. The cast expects every thread from the
        /// provider to be a CommentThreadGraphical.
        /// </summary>
        public ICommentThread GetCommentThread(string managedProjectGuid, string threadId)
        {
            IProjectCommentServiceInternal provider = this.GetProvider(managedProjectGuid);
            CommentThread commentThread;
            if (!this.GetCommentThread(provider, threadId, out commentThread))
                return null;
            return new CommentThreadGraphicalAdapter((CommentThreadGraphical)commentThread,
                provider?.ProjectInfo, this.userManagerService);
        }

        /// <summary>
        /// The document kind comes from the file name through the host client and is combined with
        /// the unique id into one DocumentIdentity query. The asynchronous provider call is run
        /// synchronously, and a null thread sequence becomes an empty list in
        /// CommentThreadListAdapter.
        /// </summary>
        public ICommentThreadList GetDocumentCommentThreadsEx(string managedProjectGuid, string documentUniqueId, string documentName)
        {
            IProjectCommentServiceInternal provider = this.GetProvider(managedProjectGuid);
            string documentKind = DXP.GlobalVars.Client.GetDocumentKindFromDocumentFileName(documentName, true);
            var documentIdentity = new DocumentIdentity(documentUniqueId, documentName, documentKind);
            var threads = AsyncHelper
                .RunSync(() => provider?.GetCommentThreads(new[] { documentIdentity }, false, false));
            return new CommentThreadListAdapter(threads, provider?.ProjectInfo, this.userManagerService);
        }

        /// <summary>
        /// Passes a null document name, so the document kind is looked up for a null file name.
        /// </summary>
        public ICommentThreadList GetDocumentCommentThreads(string managedProjectGuid, string documentUniqueId)
        {
            return this.GetDocumentCommentThreadsEx(managedProjectGuid, documentUniqueId, null);
        }

        /// <summary>
        /// Uses left alignment with no header text or tooltip.
        /// </summary>
        public void ShowCommentThreadPopup(string managedProjectGuid, string threadId,
            int x, int y)
        {
            ShowCommentThreadPopupEx(managedProjectGuid, threadId, x, y,
                TPopupHorizontalAlignment.phaLeft, null, null);
        }

        /// <summary>
        /// When the thread is missing, an error box is shown and nothing else happens. The UI
        /// context must be set up before any dialog call. New threads open the create dialog, which
        /// receives only the position; posted threads receive the alignment and header values as
        /// well.
        /// </summary>
        public void ShowCommentThreadPopupEx(string managedProjectGuid, string threadId,
            int x, int y, TPopupHorizontalAlignment horizontalAlignment, string headerText, string headerTooltip)
        {
            CommentThread commentThread;
            if (!this.GetCommentThread(managedProjectGuid, threadId, out commentThread))
            {
                DXP.Utils.ShowError(
                    "Comment Thread not found: " +
                    "ManagedProjectGuid=" + managedProjectGuid + "; " +
                    "ThreadId=" + threadId, "");
                return;
            }

            SynchronizationContextHelper.EnsureUiCurrentContextHasBeenSetup();

            if (commentThread.IsNew)
            {
                this.commentUIService.ShowCreateThreadDialog(commentThread, x, y);
            }
            else
            {
                this.commentUIService.ShowCommentDialog(commentThread, x, y,
                    horizontalAlignment, headerText, headerTooltip);
            }
        }

        /// <summary>
        /// Needs the same UI context setup as ShowCommentThreadPopupEx before it touches the active
        /// dialog.
        /// </summary>
        public void SetActivePopupPosition(int x, int y)
        {
            SynchronizationContextHelper.EnsureUiCurrentContextHasBeenSetup();
            this.commentUIService.MoveActiveDialog(x, y);
        }

        public void CloseActiveCommentThreadPopup()
        {
            SynchronizationContextHelper.EnsureUiCurrentContextHasBeenSetup();
            this.commentUIService.CloseActiveDialog();
        }

        /// <summary>
        /// Returns -1 when there is no provider for the GUID, so callers can tell a missing project
        /// from zero threads. includeNew set to true selects TotalThreadsCount; false selects
        /// PostedThreadsCount.
        /// </summary>
        public int GetCommentThreadsCount(string argManagedProjectGUID, bool includeNew)
        {
            var provider = this.GetProvider(argManagedProjectGUID);
            if (provider == null)
                return -1;

            return includeNew ? provider.TotalThreadsCount : provider.PostedThreadsCount;
        }

        #endregion
    }
}
