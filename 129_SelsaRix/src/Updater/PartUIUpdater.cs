/*
 * Runs a property update for one part: a modal properties view picks a document, the user confirms
 * the list of updatable properties, and the base update then runs on a background worker behind a
 * progress dialog. The constructor subscribes to the base class's before-update and state-changed
 * events. BeforeUpdate fills _inventoryDocument, which GetPropertiesToBeUpdated and DoUpdate both
 * read. State changes raised during the worker run are routed to the progress dialog, and final
 * messages are marshalled onto the dialog's UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Importer.Model;
using SelsaRix.Importer.Properties;
using SelsaRix.InternalLogger;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.UI;
using SelsaRix.UI.Views;

namespace SelsaRix.Updater
{
    public class PartUIUpdater : Updater
    {
        /// <summary>
        /// Set only by BeforeUpdate from the properties view; null means no document was chosen,
        /// and DoUpdate then does nothing.
        /// </summary>
        private SelsaRixDocument _inventoryDocument;
        private ProgressDialog _progressWindow;
        private readonly IntPtr _parentWindow;
        private readonly string _partNumber;
        private readonly string _fileName;
        /// <summary>
        /// The handle is wrapped as an IntPtr and used as owner for the progress dialog and the
        /// success message box.
        /// </summary>
        public PartUIUpdater(Int64 hwnd, string sourceProduct, ConfigurationModel cfg, 
            string partNumber, string fileName) : base(sourceProduct, cfg)
        {
            OnBeforeUpdate += BeforeUpdate;
            OnStateChanged += StateChanged;
            _partNumber = partNumber;
            _fileName = fileName;
            _parentWindow = new IntPtr(hwnd);
        }
        private void InitProgressDialog()
        {
            //init
            _progressWindow = new ProgressDialog();
            _progressWindow.SetCaptionText("Initialization");
            _progressWindow.ShowCancelButton();
            // Cancelling from the dialog records a Canceled state before asking the updater to
            // stop.
            _progressWindow.Canceled += (s, e) =>
            {
                ChangeState("Canceling", StateType.Canceled);
                Cancel();
            };
            // Closes the dialog once the worker finishes, whether the work ended normally, threw
            // or was cancelled.
            _progressWindow.BackgroundWorker.RunWorkerCompleted += (s, e) =>
            {
                _progressWindow.Close();
            };
            _progressWindow.Show(new WindowWrapper(_parentWindow));
            _progressWindow.Refresh();
            _progressWindow.BringToFront();
        }
        private void UpdateProgressDialog(string captionLabel, int value)
        {
            // The null-conditional calls drop progress reported before InitProgressDialog has
            // created the dialog; the caption travels as the worker's user state.
            _progressWindow?.BackgroundWorker?.ReportProgress(value, captionLabel);
        }
        private void ShowErrorDialog(State<StateType> state)
        {
            // Invoke runs the close and the error box on the dialog's UI thread, since failures
            // may be raised on the worker thread.
            _progressWindow.Invoke((Action)(() =>
            {
                _progressWindow.Close();
                UIHelper.ShowErrorMessage(state.Message, "Application Error",
                    Log.GetLogFilePath(null, false));
            }));            
        }
        private void ShowSuccessDialog(State<StateType> state)
        {
            _progressWindow.Invoke((Action)(() =>
            {
                // Any logged error or fatal message turns the success outcome into a warning that
                // points to the log file.
                if (Log.ErrorMessageCount + Log.FatalMessageCount > 0)
                {
                    var error = Log.GetLogFilePath(null, true);

                    UIHelper.ShowMessage(Resources.UpdaterMsg_Warning,
                        Resources.UpdaterMsg_DialogTitle,
                        EMessageBoxIcon.Warning,
                        error);
                }
                else
                {
                    UIHelper.ShowMessage(_parentWindow, Resources.UpdaterMsg_Success,
                        Resources.UpdaterMsg_DialogTitle,
                        EMessageBoxIcon.Information);
                }
            }));
        }
        protected void StateChanged(State<StateType> state)
        {
            switch (state.Type)
            {
                case StateType.Failed:
                    ShowErrorDialog(state);
                    break;
                case StateType.Success:
                    UpdateProgressDialog(state.Message, state.Progress);
                    // Pauses 600 ms so the final progress value stays visible before the success
                    // box appears.
                    Thread.Sleep(600);
                    ShowSuccessDialog(state);
                    break;
                case StateType.Pending:
                default:
                    UpdateProgressDialog(state.Message, state.Progress);
                    break;
            }
        }

        private void BeforeUpdate(Updater updater, string modelSourceId)
        {
            UpdatePropertiesView view = new UpdatePropertiesView(_partNumber, _fileName, BomApi,
                Cfg);
            view.ShowDialog();
            _inventoryDocument = view.SelsaRixDocument;
            // Without a document the method returns without cancelling; DoUpdate's own null check
            // then skips the update.
            if (_inventoryDocument == null) return;

            var props = GetPropertiesWhichCanBeUpdated(modelSourceId);
            var str = String.Join("\n", props);
            var sb = new StringBuilder();

            sb.AppendLine(SelsaRix.UI.Properties.Resources.btnUpdateProperties_ConfirmationEx);
            sb.AppendLine();
            sb.Append(str);
            // Answering Cancel stops the update through the updater passed in with the event.
            var res = UIHelper.ShowYesNoDialog(null, sb.ToString(), "[SelsaRix]", "&Ok", "&Cancel");
            if (!res)
            {
                updater.Cancel();
            }
        }
        protected override Dictionary<string, List<BOMProperty>> GetPropertiesToBeUpdated(string modelSourceId)
        {
            var dct = new Dictionary<string, List<BOMProperty>>();
            // The whole document is parsed, then only keys equal to modelSourceId ignoring case
            // are kept, so "ABC" matches "abc" and all other entries are dropped.
            ParseBOMDocumentRecursively(dct, _inventoryDocument);

            return dct.Where(
                    e => e.Key.Equals(modelSourceId, StringComparison.InvariantCultureIgnoreCase))
                .ToDictionary(x => x.Key, y => y.Value);
        }
        protected override void DoUpdate(string modelSourceId)
        {
            if (_inventoryDocument == null) return;

            InitProgressDialog();//show progress

            // DoWork is attached before RunWorkerAsync so base.DoUpdate runs on the worker thread
            // while this method returns to the caller at once.
            _progressWindow.BackgroundWorker.DoWork += (s, e) =>
            {
                base.DoUpdate(modelSourceId);
            };
            _progressWindow.BackgroundWorker.RunWorkerAsync();//start background thread
        }
    }
}
