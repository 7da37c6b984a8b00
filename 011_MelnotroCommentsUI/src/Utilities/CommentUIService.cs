/*
 * Manages the comments panel and the popup dialogs that show, create or restore comment threads,
 * resolving every view from the Autofac lifetime scope. One positioned popup is tracked at a time
 * in activeDialog. A separate thread dialog, detachedThreadsDialog, is created once and then
 * hidden and shown again. The constructor subscribes to project, connection and document events,
 * and a document activation, a project change or a lost connection closes the active popup. A
 * one-minute timer asks the panel and an open thread-details popup to refresh. CreateCommentPanel
 * must run before ShowCommentDialog and before the connection handlers, because they use the panel
 * and its form.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.Events;
using Melnotro.Comments.Contracts.Model;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Helpers;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Comments.UI.ViewModels;
using Melnotro.Comments.UI.Views;
using Autofac;
using DocumentIdentity = Melnotro.Comments.Contracts.Model.DocumentIdentity;
using Screen = System.Windows.Forms.Screen;
using Rt_Comments.Interfaces;

namespace Melnotro.Comments.UI.Utilities
{
    public class CommentUIService : ICommentUIService
    {
        private readonly ILifetimeScope                scope;
        private readonly ICommentServiceInternal       commentServiceInternal;
        private readonly ICommentAppService            commentAppService;
        private readonly IUserConnectionsProvider      connectionsProvider;
        private readonly ICommentDocumentService       documentService;
        private          CommentsPanelView             commentsPanel;
        /// <summary>
        /// The positioned popup (thread details or create-thread) now shown. ActiveDialog_Closed
        /// sets it back to null when that same window closes.
        /// </summary>
        private          DialogView                    activeDialog;
        /// <summary>
        /// Thread-details dialog kept between uses. It is hidden rather than closed when focus
        /// leaves, and it is recreated only when it is null or closing.
        /// </summary>
        private          DialogView                    detachedThreadsDialog;
        private          CommentsViewerPanelForm       commentsPanelForm;
        /// <summary>
        /// Ticks every minute on the dispatcher of the thread that built the service, but only
        /// while OnProjectChanged has found a managed project.
        /// </summary>
        private readonly DispatcherTimer               refreshTimer;
        private const    string CommentsPanelDefaultCaption = "Comments";
        public const     string CommentsPanelTasksCaption = "Comments and Tasks";

        public CommentUIService(ILifetimeScope scope,
                                ICommentServiceInternal commentServiceInternal,
                                ICommentAppService commentAppService,
                                ICommentDocumentService documentService,
                                IUserConnectionsProvider connectionsProvider)
        {
            this.scope                  = scope;
            this.commentServiceInternal = commentServiceInternal;
            this.commentAppService      = commentAppService;
            this.connectionsProvider    = connectionsProvider;
            this.documentService        = documentService;

            this.commentServiceInternal.CurrentProjectChanged += OnProjectChanged;

            // Both connection events share one handler. It closes the popup on a disconnect and
            // recomputes the panel caption.
            this.commentAppService.PortalConnectionChanged += OnAccountConnectionChaged;
            this.commentAppService.ServerConnectionChanged += OnAccountConnectionChaged;

            this.documentService.DrawingItemPlaceProcessEvent += DrawingItemPlaceProcessHandler;
            this.documentService.DocumentActivated += DocumentService_DocumentActivated;

            // The timer starts out stopped, and only OnProjectChanged starts it.
            this.refreshTimer          = new DispatcherTimer();
            this.refreshTimer.Interval = TimeSpan.FromMinutes(1);
            this.refreshTimer.Tick    += RefreshTimerElapsedHandle;
        }

        /// <summary>
        /// Sends each tick to the panel view model, and to the popup's view model only when that
        /// popup is a thread-details dialog; a create-thread popup gets no tick.
        /// </summary>
        private void RefreshTimerElapsedHandle(object sender, EventArgs args)
        {
            commentsPanel?.ViewModel?.OnUpdateTimerElapsed();
            (activeDialog?.ViewModel as ThreadDetailsDialogViewModel)?.OnUpdateTimerElapsed();
        }

        private void DocumentService_DocumentActivated(object sender, DocumentActivatedEventArgs e)
        {
            CloseActiveDialog();
        }

        /// <summary>
        /// While a drawing item is being placed, the popup is hidden. When placement finishes, it
        /// is refreshed through UpdateUI and shown again. Other statuses, and a popup that is
        /// closing, are ignored.
        /// </summary>
        private void DrawingItemPlaceProcessHandler(object sender, DrawingItemPlaceProcessEventArgs e)
        {
            if(activeDialog != null && !activeDialog.IsClosing)
            {
                if(e.Status == DrawingItemPlaceProcessStatus.Started)
                {
                    activeDialog.Visibility = Visibility.Hidden;
                }
                else if(e.Status == DrawingItemPlaceProcessStatus.Finished)
                {
                    activeDialog.ViewModel.UpdateUI();
                    activeDialog.Visibility = Visibility.Visible;
                }
            }
        }

        private void OnAccountConnectionChaged(object sender, ConnectionChangedArgs e)
        {
            if(!e.IsConnected)
            {
                CloseActiveDialog();
            }
            // The caption is set on every connection change, connected or not, from
            // IsLightWeightTasksFeatureAvailable.
            commentsPanelForm.Text = connectionsProvider.IsLightWeightTasksFeatureAvailable ? CommentsPanelTasksCaption : CommentsPanelDefaultCaption;
        }

        private void OnProjectChanged(object sender, CurrentProjectChangedArgs e)
        {
            CloseActiveDialog();

            // The timer is stopped first, so a switch between two managed projects restarts the
            // interval, and a switch to no project leaves the timer stopped.
            if(refreshTimer.IsEnabled)
            {
                refreshTimer.Stop();
            }

            var projectGuid = e.NewProject?.ManagedProjectGUID;
            // A null project gives a null GUID and keeps the timer stopped. The GUID from
            // GetFreeDocumentsProjectID does the same; it is compared case-sensitively with
            // string.Equals.
            if(!string.IsNullOrEmpty(projectGuid) &&
               !string.Equals(projectGuid, connectionsProvider.GetFreeDocumentsProjectID()))
            {
                refreshTimer.Start();
            }
        }

        public void CloseActiveDialog()
        {
            // The detached dialog is only hidden, so its instance and its loaded thread remain for
            // the next ShowDetachedDialog.
            if(detachedThreadsDialog?.IsVisible == true)
            {
                detachedThreadsDialog.Hide();
            }

            // The view model releases the thread on the dialog's dispatcher before the window
            // closes. The IsClosing check keeps a window that is already closing from being closed
            // again.
            if(activeDialog != null && !activeDialog.IsClosing)
            {
                activeDialog.ViewModel.ReleaseCommentThread(activeDialog.Dispatcher);
                activeDialog.Close();
            }
        }

        #region CommentPanel

        /// <summary>
        /// Resolves the panel view and its hosting form, keeps both for the handlers, and returns
        /// the form with the default caption.
        /// </summary>
        public DXP.ServerPanelForm CreateCommentPanel()
        {
            commentsPanel = scope.Resolve<CommentsPanelView>();
            // When the panel loses keyboard focus and the mouse is not over it, a visible detached
            // dialog that is not itself active is hidden.
            commentsPanel.LostKeyboardFocus += (s, e) =>
            {
                if(s is CommentsPanelView view && !view.IsMouseOver)
                {
                    if(detachedThreadsDialog?.IsVisible == true && !detachedThreadsDialog.IsActive)
                    {
                        detachedThreadsDialog.Hide();
                    }
                }
            };

            commentsPanelForm = scope.Resolve<CommentsViewerPanelForm>();
            commentsPanelForm.Text = CommentsPanelDefaultCaption;

            commentsPanelForm.Initialize(commentsPanel);

            return commentsPanelForm;
        }

        #endregion

        #region CommentDialog

        /// <summary>
        /// Opens a thread-details popup at (x, y). A popup that already shows the same thread GUID
        /// is left as it is; otherwise the current popup is closed. A thread whose EntityId differs
        /// from the current project's ManagedProjectGUID is not shown, and with no current project
        /// any thread is accepted.
        /// </summary>
        public void ShowCommentDialog(CommentThread commentThread, int x, int y, TPopupHorizontalAlignment horizontalAlignment = TPopupHorizontalAlignment.thpoLeft,
            string headerText = null, string headerTooltip = null)
        {
            if(activeDialog is ThreadDetailsDialogView && CommonHelper.SameText(((ThreadDetailsDialogView)activeDialog).ViewModel.SelectedThreadID, commentThread.Guid))
            {
                // reuse dialog if it's the same thread
                return;
            }

            CloseActiveDialog();

            var currentProject = commentServiceInternal.CurrentProject;
            if(currentProject != null && !CommonHelper.SameText(currentProject.ManagedProjectGUID, commentThread.EntityId))
            {
                return;
            }

            // The thread is marked as locked by the popup and selected in the panel before the new
            // dialog loads it.
            commentThread.IsLockedByActiveDialog = true;
            commentsPanel.SelectThread(commentThread.Guid);

            var dialog = scope.Resolve<ThreadDetailsDialogView>();
            var viewModel = (ThreadDetailsDialogViewModel)dialog.ViewModel;
            viewModel.LoadThread(commentThread);
            // Header text and tooltip are set only if LoadThread produced a selected thread; null
            // arguments set them to null.
            if(viewModel.SelectedThread != null)
            {
                viewModel.SelectedThread.HeaderText = headerText;
                viewModel.SelectedThread.HeaderTooltip = headerTooltip;
            }

            Show(dialog, x, y, horizontalAlignment);
        }

        public void ShowNotificationSettingsDialog()
        {
            CloseActiveDialog();

            var dialog = scope.Resolve<NotificationSettingsDialogView>();
            // ShowDialog blocks until the modal settings window closes, and this window is never
            // tracked as activeDialog.
            dialog.ShowDialog();
        }

        public void ShowRestoreDetachedCommentsDialog(DocumentIdentity document)
        {
            CloseActiveDialog();

            // The identity reaches the view's constructor through an Autofac NamedParameter, so
            // the constructor parameter must keep the name oldDocument.
            var dialog = scope.Resolve<RestoreDetachedCommentsDialogView>(new NamedParameter("oldDocument", document));
            dialog.ShowDialog();
        }

        /// <summary>
        /// Keeps the point on the working area of the screen that contains it, then moves the
        /// popup. It does nothing when there is no popup or the popup is closing.
        /// </summary>
        public void MoveActiveDialog(int x, int y)
        {
            if(activeDialog == null || activeDialog.IsClosing)
            {
                return;
            }

            FixLocationToKeepDialogOnScreenWorkingArea(activeDialog, ref x, ref y);

            activeDialog.Left = x;
            activeDialog.Top = y;
        }

        public void ShowCreateThreadDialog(CommentThread commentThread, int x, int y)
        {
            // Uses the same reuse rule as ShowCommentDialog, but for the create-thread popup, and
            // it makes no project check.
            if(activeDialog is CreateThreadDialogView && CommonHelper.SameText(((CreateThreadDialogView)activeDialog).ViewModel.SelectedThreadID, commentThread.Guid))
            {
                // reuse dialog if it's the same thread
                return;
            }

            CloseActiveDialog();

            var dialog = scope.Resolve<CreateThreadDialogView>();

            var viewModel = (CreateThreadDialogViewModel)dialog.ViewModel;
            viewModel.Initialize(commentThread);

            Show(dialog, x, y);
        }

        /// <summary>
        /// Sets the host main window as the Win32 owner of the WPF dialog, so the dialog stays
        /// above that window and minimizes with it. This is skipped when no main window handle is
        /// found.
        /// </summary>
        private void SetMainWindowAsDialogOwner(DialogView dialog)
        {
            var mainWindow = DxpHelper.GetMainWindowHandle();

            if(mainWindow != IntPtr.Zero)
            {
                var helper = new WindowInteropHelper(dialog);
                helper.EnsureHandle();
                helper.Owner = mainWindow;
            }
        }

        /// <summary>
        /// The owner is set, the dialog is tracked and its handlers are attached before it is
        /// positioned and shown.
        /// </summary>
        private void Show(DialogView dialog, int x, int y, TPopupHorizontalAlignment horizontalAlignment = TPopupHorizontalAlignment.thpoLeft)
        {
            SetMainWindowAsDialogOwner(dialog);

            activeDialog = dialog;
            activeDialog.Closed += ActiveDialog_Closed;
            activeDialog.Loaded += (sender, args) =>
            {
                var dlg = (Window)sender;
                // For right alignment, the Loaded handler shifts the popup left by its rendered
                // width so its right edge sits at the given position. For example, Left 800 and
                // width 300 give Left 500. Any other alignment value throws.
                switch(horizontalAlignment)
                {
                    case TPopupHorizontalAlignment.thpoLeft:
                        break;

                    case TPopupHorizontalAlignment.thpoRight:
                        dlg.Left = dlg.Left - dlg.ActualWidth;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            };

            MoveActiveDialog(x, y);

            dialog.Show();
        }

        private void ActiveDialog_Closed(object sender, EventArgs e)
        {
            // Only the tracked dialog clears the field, so an older popup that closes late does
            // not clear a newer one.
            if(ReferenceEquals(sender, activeDialog))
            {
                activeDialog = null;
            }
        }

        /// <summary>
        /// Does nothing while the dialog has no rendered size. Otherwise the right and bottom edges
        /// are clamped before the left and top, so a dialog larger than the working area ends up on
        /// its left and top edges. For example, a working-area right edge of 1920, width 400 and x
        /// 1700 give x 1520.
        /// </summary>
        private void FixLocationToKeepDialogOnScreenWorkingArea(DialogView dialog, ref int x, ref int y)
        {
            if(dialog.ActualWidth == 0 || dialog.ActualHeight == 0)
            {
                return;
            }

            var screen = Screen.FromPoint(new System.Drawing.Point(x, y));
            if(x + dialog.ActualWidth > screen.WorkingArea.Right)
            {
                x = screen.WorkingArea.Right - (int)dialog.ActualWidth;
            }

            if(x < screen.WorkingArea.Left)
            {
                x = screen.WorkingArea.Left;
            }

            if(y + dialog.ActualHeight > screen.WorkingArea.Bottom)
            {
                y = screen.WorkingArea.Bottom - (int)dialog.ActualHeight;
            }

            if(y < screen.WorkingArea.Top)
            {
                y = screen.WorkingArea.Top;
            }
        }
        #endregion

        #region DetachedDialog

        public void ShowDetachedCommentDialog(CommentThread commentThread)
        {
            ShowDetachedDialog(commentThread, null);
        }

        /// <summary>
        /// General-task dialogs are placed inside the current view and kept to its right side.
        /// Detached comment dialogs get no position action.
        /// </summary>
        public void ShowGeneralTaskDialog(CommentThread commentThread)
        {
            ShowDetachedDialog(commentThread, dialog =>
            {
                RestoreDialogPositionWithinCurrentView(dialog, true);
            });
        }

        /// <summary>
        /// Reuses the detached dialog unless it is missing or closing. The position action is
        /// captured only when the dialog is created, so a reused dialog keeps the action of its
        /// first caller. If the dialog is hidden, the positioned popup is closed first. A different
        /// thread GUID reloads the dialog, while the same GUID keeps its current state.
        /// </summary>
        private void ShowDetachedDialog(CommentThread commentThread, Action<DialogView> restorePositionAction)
        {
            if(detachedThreadsDialog == null || detachedThreadsDialog.IsClosing)
            {
                CreateDetachedDialog(restorePositionAction);
            }

            if(!detachedThreadsDialog.IsVisible)
            {
                CloseActiveDialog();
            }
            if(!CommonHelper.SameText(detachedThreadsDialog.ViewModel.SelectedThreadID, commentThread.Guid))
            {
                ((ThreadDetailsDialogViewModel)detachedThreadsDialog.ViewModel).LoadThread(commentThread);
            }

            detachedThreadsDialog.Show();
            detachedThreadsDialog.Focus();
        }

        /// <summary>
        /// Passes the popup's current top-left corner to the document service. With no popup, it
        /// calls the overload that takes true instead.
        /// </summary>
        public void SetActiveCommentThreadKeepPopupPos(string managedProjectGuid, CommentThread thread)
        {
            if(activeDialog != null)
            {
                documentService.SetActiveCommentThread(managedProjectGuid, thread, (int)activeDialog.Left, (int)activeDialog.Top);
            }
            else
            {
                documentService.SetActiveCommentThread(managedProjectGuid, thread, true);
            }
        }

        private void CreateDetachedDialog(Action<DialogView> restorePositionAction)
        {
            detachedThreadsDialog = scope.Resolve<ThreadDetailsDialogView>();
            // Hides the dialog when it loses focus and is inactive. It stays only if the mouse is
            // over the panel and the panel's selected thread is the one the dialog shows.
            detachedThreadsDialog.LostKeyboardFocus += (s, e) =>
            {
                if(s is DialogView dialog && !dialog.IsActive)
                {
                    if(!commentsPanel.IsMouseOver || !CommonHelper.SameText(commentsPanel.ViewModel.SelectedThread.ThreadID, dialog.ViewModel.SelectedThreadID))
                    {
                        dialog.Hide();
                    }
                }
            };
            // The position action runs again each time the dialog becomes visible with a rendered
            // width.
            detachedThreadsDialog.IsVisibleChanged += (s, e) =>
            {
                if(s is DialogView dlg)
                {
                    if(dlg.RenderSize.Width > 0 && dlg.IsVisible)
                    {
                        restorePositionAction?.Invoke(dlg);
                    }
                }
            };
            // handle for first time dialog creation
            var originalOpacity = detachedThreadsDialog.Opacity;
            // The first showing starts fully transparent. It gets its opacity back after the
            // content renders, when the position action also runs, so the dialog does not appear
            // at an unadjusted spot.
            detachedThreadsDialog.Opacity = 0;
            detachedThreadsDialog.ContentRendered += (s, e) =>
            {
                detachedThreadsDialog.Opacity = originalOpacity;
                restorePositionAction?.Invoke(detachedThreadsDialog);
            };

            SetMainWindowAsDialogOwner(detachedThreadsDialog);
        }


        /// <summary>
        /// Passes the handle of the client's current view, 16 and the two stick flags to the
        /// dialog's RestorePositionWithinWindow.
        /// </summary>
        private void RestoreDialogPositionWithinCurrentView(DialogView dialog, bool stickToRight = false, bool stickToBottom = false)
        {
            var handle = DXP.GlobalVars.Client.GetCurrentView().GetHandle();

            dialog.RestorePositionWithinWindow(handle, 16, stickToRight, stickToBottom);
        }
        #endregion
    }
}
